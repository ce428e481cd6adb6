/*
 * One entry in the stamina store: it shows an asynchronously loaded icon, the stamina gained and
 * the diamond cost, plus a selection highlight. A click plays a sound and reports this item to the
 * owning StaminaStoreWindow, and Choose turns the highlight on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaminaStoreItem : MonoBehaviour
{
    public Image stamina_Image;
    public Image choose_Image;

    public Text stamina_Num_Text;
    public Text diamondNum_text;
    public StaminaStoreConfig conf;

    /// <summary>
    /// Set only by Initialize; a click before that dereferences null.
    /// </summary>
    StaminaStoreWindow win;
    public void Initialize(StaminaStoreConfig conf, StaminaStoreWindow win)
    {
        this.conf = conf;
        this.win = win;

        ResourcesManager.Instance.LoadResourcesDataAsync(conf.iconPath, data =>
        {
            if (data.MemoryData != null)
            {
                Texture2D texture = (Texture2D)data.MemoryData;

                stamina_Image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        });

        // Every item starts unselected.
        choose_Image.gameObject.SetActive(false);
        // Shown with prefixes: a goodsNumber of 5 and a costNum of 20 give "+5" and "x20".
        stamina_Num_Text.text = "+" + conf.goodsNumber;
        diamondNum_text.text = "x" + conf.costNum;

    }

    public void Choose(bool choose)
    {
        choose_Image.gameObject.SetActive(choose);
    }

    public void Button_click()
    {
        AudioManager.Instance.PlaySFX("button");
        win.ChooseItem(this);
    }
}
