/*
 * Draws a chase progress bar: world x positions are taken relative to the player, divided by ratio
 * and mapped onto the bar width, where the monster marker and two side rects are placed. Positions
 * come in through setPlayerPos and setMonsterPos. Update computes tempDis from the player and
 * monster transforms and moves the marker whenever monsterScript is set. creatTick lays out pooled
 * tick marks every tickSpace units around the player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapTipsService : MonoBehaviour
{
    public float tickSpace = 100.0f;
    public float slope = 1;
    
    public GameObject tickPerfab;
    public List<TickService> tickList = new List<TickService>();
    public float tickRange = 3000.0f;

    public float MaxRange = 2000.0f;

    public float pow = 2.0f;
    public float ratio = 10;
    public float currentPlayerPos;
    public float currentMonsterPos;

    public Transform tickPrant;
    public RectTransform monster;

    /// <summary>
    /// totalWidth is the bar's rect width. totalWidthCalc is the offset of a point tickRange ahead,
    /// taken in Start with currentPlayerPos as it is then; with the defaults and a player at 0 it
    /// is 3000/10 = 300.
    /// </summary>
    float totalWidth;
    float totalWidthCalc;

    public Animator monstorBodyAnim01;
    public Animator monstorBodyAnim02;
    public Animator monstorBodyAnim03;
    public Text monstorDistance;
    [HideInInspector]
    public float tempDis = 0;

    [HideInInspector]
    public Monster monsterScript;
    [HideInInspector]
    public Transform player;

    public RectTransform left_rect;

    public RectTransform right_rect;

    void Start()
    {
        totalWidth = this.GetComponent<RectTransform>().rect.width;
        totalWidthCalc = getLocalPosByRealyPos(tickRange);
    }

    /// <summary>
    /// 设置当前玩家进度
    /// </summary>
    /// <param name="playerPos">玩家当前距离</param>
    public void setPlayerPos(float playerPos)
    {
        //相对于原点的距离只有搞了
        currentPlayerPos = playerPos;
    }

    public void setMonsterPos(float monsterPos)
    {
        //相对于原点的距离只有搞了
        currentMonsterPos = monsterPos;
    }


    /// <summary>
    /// 怪物狂暴动作
    /// </summary>
    /// <param name="isMadRun">true - 开始狂暴   false - 结束狂暴</param>
    public void showMadRun(bool isMadRun)
    {
        
        // Both triggers are reset on all three animators first, so one left over from an earlier
        // call cannot fire after the new one.
        monstorBodyAnim01.ResetTrigger("baozouStart");
        monstorBodyAnim01.ResetTrigger("baozouEnd");
        monstorBodyAnim02.ResetTrigger("baozouStart");
        monstorBodyAnim02.ResetTrigger("baozouEnd");
        monstorBodyAnim03.ResetTrigger("baozouStart");
        monstorBodyAnim03.ResetTrigger("baozouEnd");
        if (isMadRun)
        {
            monstorBodyAnim01.SetTrigger("baozouStart");
            monstorBodyAnim02.SetTrigger("baozouStart");
            monstorBodyAnim03.SetTrigger("baozouStart");
        }
        else
        {
            monstorBodyAnim01.SetTrigger("baozouEnd");
            monstorBodyAnim02.SetTrigger("baozouEnd");
            monstorBodyAnim03.SetTrigger("baozouEnd");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (player && monsterScript)
        {
            // Player x minus monster x, plus twice the monster's machineSize.
            tempDis = player.position.x - monsterScript.transform.position.x + monsterScript.machineSize * 2;
        }

        if (monsterScript)
        {
            updateMonster();
        }
    }

    void creatTick()
    {
        
        //修改总以100米为间隔放置;
        int int_currentPlayerPos = (int)currentPlayerPos;
        int int_tickRange = (int)tickRange;
        int int_tickSpace = (int)tickSpace;

        //当前最小的这位置
        int int_min = ((int_currentPlayerPos - int_tickRange) / int_tickSpace);
        float start =int_min* tickSpace;

        int tickCount = 0;
        while (start < currentPlayerPos + tickRange)
        {
            // New ticks come from the pool only when the list is too short; earlier entries are
            // reused in order.
            if (tickCount >= tickList.Count)
            {
                GameObject temp = ObjectPool.instance.getInstance("tickPerfab", tickPerfab);
                temp.name = "tickPerfab";
                temp.transform.SetParent(tickPrant);
                temp.SetActive(true);
                tickList.Add(temp.GetComponent<TickService>());
            }
            // The flag is true for ticks lying beyond the monster's position.
            tickList[tickCount].set(loaclPosCovrtProgressBarPos(getLocalPosByRealyPos(start)),start> currentMonsterPos);
            tickCount++;
            start += tickSpace;
        }
    }

    void updateMonster()
    {
        // The marker sits at the monster position plus machineSize; the left rect spans up to it
        // and the right rect takes the rest of totalWidth.
        float temp = loaclPosCovrtProgressBarPos(getLocalPosByRealyPos(currentMonsterPos + monsterScript.machineSize));
        monster.anchoredPosition = new Vector3(temp, 0, 0);
        left_rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, temp);
        right_rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, totalWidth - temp);
    }
    /// <summary>
    /// 实际距离转换成UI距离：相对玩家的距离除以 ratio
    /// </summary>
    /// <param name="realyPos"></param>
    float getLocalPosByRealyPos(float realyPos)
    {
        float d_v = realyPos - currentPlayerPos;
        return d_v / ratio;
    }
    /// <summary>
    /// Adds totalWidthCalc and scales so that MaxRange fills half the bar. With the defaults, a
    /// monster 500 behind the player gives -50, then 250/2000 × totalWidth/2, which is
    /// totalWidth/16.
    /// </summary>
    float loaclPosCovrtProgressBarPos(float loaclPos)
    {
        loaclPos += totalWidthCalc;
        return (loaclPos / MaxRange) * totalWidth / 2;
    }

}
