/*
 * Fills one friend-list row by showing the given nickname as text and loading the head icon sprite
 * from its address into the row's image.
 */
using UnityEngine.UI;
using UnityEngine;
using GALMETOR;

public class AddFriendCharacterItem : MonoBehaviour
{
    public Text name_text;
    public Image headIconImage;
    public void Initialize(string name, string headIcon)
    {
        name_text.text = name;
        Utils.LoadSpriteByWWW(headIcon, headIconImage);
    }
}
