/*
 * Opens the store page stored under the "evaluateURL_" key, then destroys the window. Each frame
 * it is brought back to the top.
 */
using UnityEngine;
using GALMETOR;
using System.Collections.Generic;

/// <summary>
/// 进入游戏弹一次评价窗口
/// </summary>
public class EvaluateDialogWindow : UIWindowBase
{
    public void Button_Evaluate()
    {
        List<NormalURLConfig> urlConfigs = ConfigDataManager.GetConfig<NormalURLConfig>();
        NormalURLConfig cs_nor = Utils.GetItemFromFieldValue<NormalURLConfig>(urlConfigs, "key", "evaluateURL_");
        Application.OpenURL(cs_nor.URL);
        Button_Close();
    }
    public void Button_Close()
    {
        UIManager.Instance.DestroyWindow(this, null);
    }
    /// <summary>
    /// The exit action closes the window the same way.
    /// </summary>
    public override void Button_Exit()
    {
        Button_Close();
    }
    // Update is called once per frame
    void Update()
    {
        ShowInTop();
    }
}
