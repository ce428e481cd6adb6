/*
 * Update screen that switches between a loading animation and a progress bar. showLoading hides
 * the bar, and updateProgressbar hides the animation and shows the bar.
 */
using GALMETOR;
using UnityEngine;
using UnityEngine.UI;

public class updateServiceUI : MonoBehaviour
{

    public Text progressState_Text;
    public Slider progressBar;
    public GameObject loading;


    /// <summary>
    /// 刷新进度条
    /// </summary>
    /// <param name="currentStep">当前步数</param>
    /// <param name="sumStep">当前总步数</param>
    public void updateProgressbar(int currentStep, int sumStep)
    {
        loading.SetActive(false);
        progressBar.gameObject.SetActive(true);

        // Fraction of steps done: step 3 of 12 gives 0.25.
        float progressValue = (float)currentStep / (float)sumStep;
        progressBar.value = progressValue;
    }


    /// <summary>
    /// 显示读取状态文本
    /// </summary>
    /// <param name="keyText">本地化字符key</param>
    public void ShowProgressStateText(string keyText)
    {
        // The key is written as given, without a localization lookup.
        progressState_Text.text = keyText;
    }

    /// <summary>
    /// 显示读取动画
    /// </summary>
    public void showLoading()
    {
        loading.SetActive(true);
        progressBar.gameObject.SetActive(false);
    }
}
