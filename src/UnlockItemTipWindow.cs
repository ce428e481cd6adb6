/*
 * Pop-up announcing a newly unlocked head icon, trail effect or skin. Initialize finds the config
 * row by the condition's id, sets the localized text, loads the icon asynchronously and plays the
 * unlock effect and move animation. For trails it also creates a trail effect under effect_obj and
 * shows the trail view instead of the head view. Hiding the window turns the effect off, stops the
 * animation and destroys that trail instance.
 */
using System;
using System.Collections.Generic;
using GALMETOR;
using UnityEngine;
using UnityEngine.UI;

public class UnlockItemTipWindow : UIWindowBase
{
    public Text ShowExplain_Text;
    public Image icon_Image;
    GameObject fx;

    public GameObject head_obj, trail_obj, effect_obj;
    public MoveAnimPlayObject moveAnim;

    GameObject trailEffect_obj;

    protected override void OnAwake()
    {
        base.OnAwake();
        // Looked up once under windowRoot and reused by every Initialize call.
        fx = GetInstanceObject.GetInstance(windowRoot, "fx_Unlock01");
        fx.SetActive(false);
    }

    public void Initialize(UnlockCondition unlockCondition)
    {
        // The head view is the default; only the trail branch switches to the trail view.
        head_obj.SetActive(true);
        trail_obj.SetActive(false);

        string _iconPath = string.Empty;
        if (unlockCondition.playerPartType == PlayerPartType.HeadIcon)
        {
            List<PlayerHeadIconConfig> infoConfigList = ConfigDataManager.GetConfig<PlayerHeadIconConfig>();
            PlayerHeadIconConfig nowInfoConfig = infoConfigList.GetItemFromFieldValue("id", unlockCondition.id.ToString());

            _iconPath = nowInfoConfig.iconPath;
            ShowExplain_Text.text = UILangLocalManager.GetText("unlockNewHeadIcon");
        }
        else if (unlockCondition.playerPartType == PlayerPartType.TrailEffect)
        {
            List<PlayerTrailInfoConfig> infoConfigList = ConfigDataManager.GetConfig<PlayerTrailInfoConfig>();
            PlayerTrailInfoConfig nowInfoConfig = infoConfigList.GetItemFromFieldValue("id", unlockCondition.id.ToString());

            _iconPath = nowInfoConfig.iconPath;
            ShowExplain_Text.text = UILangLocalManager.GetText("unlockNewTrailIcon");

            head_obj.SetActive(false);
            trail_obj.SetActive(true);

            // Ids below 10 are zero-padded to two digits: id 7 gives fxtuowei07_advance, and id 12
            // gives fxtuowei12_advance.
            string obj_str = "fxtuowei" + (nowInfoConfig.id > 9 ? nowInfoConfig.id + string.Empty : "0" + nowInfoConfig.id) + "_advance";
            trailEffect_obj = GetInstanceObject.GetInstance(obj_str);

            trailEffect_obj.transform.SetParent(effect_obj.transform);
            trailEffect_obj.SetActive(true);
            // Reset to the parent's origin after reparenting.
            trailEffect_obj.transform.localPosition = Vector3.zero;
        }
        else if (unlockCondition.playerPartType == PlayerPartType.RoleSkin)
        {
            List<PlayerSkinInfoConfig> infoConfigList = ConfigDataManager.GetConfig<PlayerSkinInfoConfig>();
            PlayerSkinInfoConfig nowInfoConfig = infoConfigList.GetItemFromFieldValue("id", unlockCondition.id.ToString());

            _iconPath = nowInfoConfig.iconPath;
            ShowExplain_Text.text = UILangLocalManager.GetText("unlockNewSkinIcon");

        }

        ResourcesManager.Instance.LoadResourcesDataAsync(_iconPath, (data) =>
        {
            if (data.MemoryData != null)
            {
                Texture2D tempTexture = (Texture2D)data.MemoryData;
                icon_Image.sprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), new Vector2(0.5f, 0.5f));
            }
        });

        fx.SetActive(true);

        moveAnim.Play();
    }

    protected override void OnHideWindow()
    {
        fx.SetActive(false);
        moveAnim.Kill();
        // Removes the trail effect created in Initialize so it does not stay under effect_obj
        // after hiding.
        UnityEngine.Object.Destroy(trailEffect_obj);
        base.OnHideWindow();
    }




    public void Button_close()
    {
        UIManager.Instance.HideWindow(this);
    }

    public override void Button_Exit()
    {
        Button_close();
    }
}
