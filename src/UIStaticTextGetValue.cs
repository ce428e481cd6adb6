/*
 * Sets a Text component's content once at start from the localisation table by textID; an empty
 * textID or a missing Text leaves the content unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStaticTextGetValue : MonoBehaviour
{

    Text text;
    //textID，为 Language 下的 第一行
    public string textID = string.Empty;

    // Use this for initialization
    private void Start()
    {
        if (textID != string.Empty)
        {
            text = GetComponent<Text>();

            if (text)
            {
                string strValue = UILangLocalManager.GetText(textID);

                text.text = strValue;
            }
        }
    }
}
