/*
 * Shows the current and best score on the HUD, switching to a new-record image and a short effect
 * once the current score passes the saved high score. OnEnable registers for score updates and
 * refreshes once from GameRuntimeData.HighScore; OnDisable removes the handler.
 */
using UnityEngine;
using UnityEngine.UI;


public class TouchControllUI_endlessScore : MonoBehaviour
{
    public Text m_nowScore;
    public Text m_topScore;

    public Image m_lowScoreImage;
    public Image m_newScoreImage;
    public GameObject m_newScoreFX;

    private int nowScore;
    private int topScroe;

    private bool runOnceNewScoreFX;

    private void Awake()
    {
        if (GameLogicManager.instance.currentGameModel != GameModel.playRecord_endless && GameLogicManager.instance.currentGameModel != GameModel.playRecord_mission)
        {
            // The effect instance is created only outside replay modes, and the effect starts
            // hidden in every mode.
            GetInstanceObject.GetInstance(m_newScoreFX, "uifx_jsjm05");
        }
        m_newScoreFX.SetActive(false);
    }

    void OnEnable()
    {
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerScore, UpdateUIScore);

        m_lowScoreImage.gameObject.SetActive(true);
        m_newScoreImage.gameObject.SetActive(false);
        m_topScore.gameObject.SetActive(true);
        UpdateUIScore(GameRuntimeData.HighScore);
    }

    void OnDisable()
    {
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerScore, UpdateUIScore);
    }

    private void UpdateUIScore(params object[] pars)
    {
        // pars[0] is converted with ToString and int.Parse, so any value whose text is an integer
        // works.
        nowScore = int.Parse(pars[0].ToString());
        m_nowScore.text = nowScore.ToString();
        m_topScore.text = UserData.HighScore.ToString();

        if (nowScore > UserData.HighScore)
        {
            m_lowScoreImage.gameObject.SetActive(false);
            m_newScoreImage.gameObject.SetActive(true);

            // The effect plays once per crossing and hides after 1.7 seconds. The flag resets when
            // the score is no longer above the record, so a later crossing plays it again.
            if (!runOnceNewScoreFX)
            {
                m_newScoreFX.SetActive(true);
                AudioManager.Instance.PlaySFX("BreakRecord");
                runOnceNewScoreFX = true;
                SetTimeout.add(1.7f, () =>
                {
                    m_newScoreFX.SetActive(false);
                });
            }

            m_topScore.gameObject.SetActive(false);
        }
        else
        {
            m_topScore.gameObject.SetActive(true);
            runOnceNewScoreFX = false;
        }

        // Replays and PVP always hide the best score, overriding the branch above.
        if (GameLogicManager.instance.currentGameModel == GameModel.playRecord_endless || GameLogicManager.instance.currentGameModel == GameModel.playRecord_mission || GameLogicManager.instance.currentGameModel == GameModel.PVPModel)
        {
            m_topScore.gameObject.SetActive(false);
        }
    }
}
