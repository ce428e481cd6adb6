/*
 * Represents one level cell in the level selection grid. Awake attaches one effect to each state
 * node and finds the cached GameLevelChooseWindow. Initialize sets the number, stars and locked,
 * unlocked or passed state from LevelData, then registers the cell with that window, which then
 * selects and deselects cells through Choose and CancelChoose. ShowNewUnlock plays a delayed
 * unlock animation and selects the cell again afterwards if it was selected when the animation
 * began.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩法选择：关卡展示 关卡对象
/// </summary>
public class LevelShowItem : MonoBehaviour
{
    private GameLevelChooseWindow levelChooseWindow;


    public Text levelNum; //关卡数值
    public GameObject levelState_lock;
    public GameObject levelState_unlock;
    public GameObject levelState_pass; //关卡状态  

    public GameObject levelState_firstUnlockEffect; //关卡初始解锁的特效


    public List<Image> starList = new List<Image>(); //关卡星级
    public GameObject Button_choose_FX; //按钮FX

    private GameObject fx_sjs01;
    private GameObject fx_sjs02;
    private GameObject fx_sjs03;
    private GameObject fx_sjs05;
    private GameObject fx_sjs04;

    private void Awake()
    {
        // The choose window must already be in the UI cache when this cell wakes, because
        // Initialize, the unlock coroutine and Button_choose all call it.
        levelChooseWindow = UIManager.Instance.GetUIWindowInCache<GameLevelChooseWindow>();
        // Each effect is created at most once per cell, as a child of the node it decorates.
        if (fx_sjs03 == null)
        {
            fx_sjs03 = GetInstanceObject.GetInstance(levelState_lock.gameObject, "fx_sjs03");
        }
        if (fx_sjs05 == null)
        {
            fx_sjs05 = GetInstanceObject.GetInstance(levelState_unlock.gameObject, "fx_sjs05");
        }
        if (fx_sjs01 == null)
        {
            fx_sjs01 = GetInstanceObject.GetInstance(levelState_pass.gameObject, "fx_sjs01");
        }
        if (fx_sjs02 == null)
        {
            fx_sjs02 = GetInstanceObject.GetInstance(levelState_firstUnlockEffect, "fx_sjs02");
        }
        if (fx_sjs04 == null)
        {
            fx_sjs04 = GetInstanceObject.GetInstance(Button_choose_FX, "fx_sjs04");
        }
    }

    [HideInInspector]
    public LevelData levelData;
    public void Initialize(LevelData levelData)
    {
        this.levelData = levelData;
        levelState_firstUnlockEffect.SetActive(false);
        // levelID counts from zero, so levelID 0 shows "1".
        levelNum.text = (levelData.levelID + 1).ToString();
        SetStar(levelData.getStarNum);


        // Lock takes precedence: a locked level shows only the lock node, even if isPass is set.
        if (levelData.isLock == true)
        {
            levelState_lock.gameObject.SetActive(true);
            levelState_unlock.gameObject.SetActive(false);
            levelState_pass.gameObject.SetActive(false);
        }
        else if (levelData.isPass == false)
        {
            levelState_lock.gameObject.SetActive(false);
            levelState_unlock.gameObject.SetActive(true);
            levelState_pass.gameObject.SetActive(false);
        }
        else
        {
            levelState_lock.gameObject.SetActive(false);
            levelState_unlock.gameObject.SetActive(false);
            levelState_pass.gameObject.SetActive(true);
        }
        levelChooseWindow.AddLevelShowItem(this);
    }

    /// <summary>
    /// 首次解锁显示
    /// </summary>
    /// <param name="delay"></param>
    public void ShowNewUnlock(float delay)
    {
        // The selection is captured now because ShowNewUnlockIE starts with CancelChoose, which
        // clears isChoose.
        StartCoroutine(ShowNewUnlockIE(delay, isChoose));
    }

    private bool isChoose;
    /// <summary>
    /// Hides all three state nodes, waits the given delay, plays the unlock effect, and after 0.35
    /// seconds shows the unlocked node. After another 0.3 seconds it selects the cell again if it
    /// was selected before.
    /// </summary>
    IEnumerator ShowNewUnlockIE(float delay, bool choose)
    {
        CancelChoose();
        levelState_lock.gameObject.SetActive(false);
        levelState_unlock.gameObject.SetActive(false);
        levelState_pass.gameObject.SetActive(false);

        yield return new WaitForSeconds(delay);
        levelState_firstUnlockEffect.SetActive(true);
        yield return new WaitForSeconds(0.35f);


        levelState_lock.gameObject.SetActive(false);
        levelState_unlock.gameObject.SetActive(true);
        levelState_pass.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.3f);
        if (choose)
        {
            levelChooseWindow.ChooseLevel(this);
        }
    }

    /// <summary>
    /// 选择关卡控制
    /// </summary>
    public void Button_choose()
    {

        AudioManager.Instance.PlaySFX("button");
        // An unlocked level is selected directly. A locked level opens the unlock dialog only when
        // it comes right after a passed top unlocked level; for example, with top level ID 4
        // passed, tapping level 5 opens the dialog and tapping level 6 does not. The play button
        // is updated in every case.
        LevelShowItem toplevel = levelChooseWindow.GetUnlockTopLevel();
        if (levelData.isLock == false)
        {
            levelChooseWindow.ChooseLevel(this);
        }
        if (levelData.isLock == true && toplevel.levelData.isPass == true && toplevel.levelData.levelID + 1 == levelData.levelID)
        {
            levelChooseWindow.OpenDialog(this);
        }

        UIManager.Instance.GetUIWindowInCache<GameLevelChooseWindow>().ShowPlayButton(levelData.levelID);
    }

    /// <summary>
    /// 选择
    /// </summary>
    public void Choose()
    {
        isChoose = true;
        Button_choose_FX.SetActive(true);
    }

    /// <summary>
    /// 取消选择
    /// </summary>
    public void CancelChoose()
    {
        isChoose = false;
        Button_choose_FX.SetActive(false);
    }

    /// <summary>
    /// 记录当前关卡成绩
    /// </summary> 
    private void SetStar(int num)
    {
        // All stars are switched on, then those from index num onward are hidden. With three
        // images and num 1, indices 1 and 2 are hidden; num 0 hides all of them; a num larger than
        // the list leaves all of them on.
        for (int i = 0; i < starList.Count; i++)
        {
            starList[i].gameObject.SetActive(true);
        }
        if (num > starList.Count)
        {
            return;
        }

        for (int i = num; i < starList.Count; i++)
        {
            starList[i].gameObject.SetActive(false);
        }

    }
}
