/*
 * Plays one hint: the open animation, a wait of durationToClose seconds, the close animation, then
 * hides SmallHintWindow. isRunning stays true for that whole sequence and is what SmallHintWindow
 * checks to ignore new hints.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmallHintItem : MonoBehaviour
{
    public ColorAnimPlayObject openAnim; 
    public ColorAnimPlayObject closeAnim;

    public Text content_Text;

    public bool isRunning = false;

    public void Init(float durationToClose, string content)
    {
        isRunning = true;

        content_Text.text = content;

        // Stops any animation still running from a previous hint before starting this one.
        openAnim.Kill();
        closeAnim.Kill();

        openAnim.Play(delegate
        {
            SetTimeout.add(durationToClose, delegate
            {
                closeAnim.Play(delegate
                {
                    isRunning = false;
                    UIManager.Instance.HideWindow("SmallHintWindow", null, true);
                });
            },
            true,
            true);
        });
    }
}
