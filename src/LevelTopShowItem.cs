/*
 * Lays out one page of the level selection map. Initialize places one LevelShowItem on each anchor
 * point for a list of LevelData and reuses instances made by earlier calls. ShowLevelDifficult
 * stores the description and target difficulty from LevelDifficultConfig, and the deblocking
 * button passes that description to the unlock dialog.
 */
using GALMETOR;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩法选择：
/// 关卡展示 解锁难度对象  
/// </summary>
public class LevelTopShowItem : MonoBehaviour
{
    public List<RectTransform> pointList = new List<RectTransform>();//存储坐标点集合


    [HideInInspector]
    public List<GameObject> LevelShowItemList = new List<GameObject>();
    public GameObject LevelShowItemObj;//关卡对象模板

    public GameObject Deblocking; //解锁按钮
    public GameObject LockFX;//锁定特效
  
    public GameLevelLock_Dialog Dialog;

    int n_nowDiff;//从当前难度
    int n_toDiff;//到新难度
    string s_diffInfo;
    private List<LevelData> levelDataList;

    /// <summary>
    /// The first call instantiates one item per level; later calls reuse items and add only the
    /// extra ones needed. pointList must be at least as long as levelDataList.
    /// </summary>
    public void Initialize(List<LevelData> levelDataList)
    { 
        Deblocking.SetActive(false);
        LockFX.SetActive(false);

        this.levelDataList = levelDataList;
        
        int top = 0;
        for (int i = 0; i < levelDataList.Count; i++)
        {
            GameObject item = null;
            if (i < LevelShowItemList.Count)
            {
                item = LevelShowItemList[i];
            }
            else
            {
                item = GameObject.Instantiate(LevelShowItemObj);
                LevelShowItemList.Add(item);
            }
            if (item)
            {
                item.SetActive(true);
                item.transform.SetParent(pointList[i]);
                item.transform.localPosition = Vector3.zero;
                item.GetComponent<LevelShowItem>().Initialize(levelDataList[i]);
            }
            if (levelDataList[i].levelID > top)
            {
                top = levelDataList[i].levelID;
            }
        }
    }

    /// <summary>
    /// 设置难度信息
    /// </summary>
    /// <param name="id"></param>
    public void ShowLevelDifficult(int id)
    {
        // Takes the first config whose key matches; if none matches, values from an earlier call
        // stay in place.
        List<LevelDifficultConfig> LevelDifficultConfs = ConfigDataManager.GetConfig<LevelDifficultConfig>();
        foreach (var item in LevelDifficultConfs)
        {
            if (item.key == id)
            {
                s_diffInfo = item.describe + UILangLocalManager.GetText("levelDifficult");
                n_nowDiff = id;
                n_toDiff = item.toLevel;
                break;
            }
        }
         
        bool canUnlock = true;
        for (int i = 0; i < levelDataList.Count; i++)
        {
            if (!levelDataList[i].isPass)
            {
                canUnlock = false;
                break;
            }
        }
    }

    /// <summary>
    /// 点击解锁按钮
    /// </summary>
    public void Button_deblocking()
    {
        // The dialog opens only when a difficulty is set and the entry at n_nowDiff * 5 - 2 is
        // passed; for example, difficulty 1 checks index 3 and difficulty 2 checks index 8.
        if (n_nowDiff > 0 && UserData.playerLevelData.playerlevelMes[LevelMapType.TraditionalForest][(((n_nowDiff) * 5) - 2)].isPass == true)
        {
            Dialog.Open(this, s_diffInfo);
        }
    }

    public void Deblock()
    {
    }

    void UpdateAllLock()
    { 
    }
}
