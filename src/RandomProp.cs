/*
 * Spawns one prop at a spawner. In endless and PVP modes the type is drawn by weight and recorded
 * in PlayerbackService. In other modes the next recorded type is replayed, so playback spawns the
 * same props. For any type except None, the spawner hides itself and passes the new object to
 * MapManager.
 */
using System.Collections;
using System.Collections.Generic;
using GALMETOR;
using UnityEngine;


public class RandomProp : MonoBehaviour
{
    /// <summary>
    /// m_types and m_weights are parallel lists: the index drawn from the weights selects the type
    /// at the same position.
    /// </summary>
    public List<PropType> m_types = new List<PropType> { };
    public List<int> m_weights = new List<int> { };

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        //先取道具信息，再创建对象
        //等待帧结束是为了获取当前地图管理类的地图大小
        CreatRandomProp();
    }

    public void CreatRandomProp()
    {
        PropType propType = PropType.None;
        if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel || GameLogicManager.instance.currentGameModel == GameModel.PVPModel)
        {
            int index = GetRWS(m_weights);
            propType = m_types[index];
            PlayerbackService.getInstance().addPropRecord(propType);
        }
        else
        {
            propType = PlayerbackService.getInstance().loadOnePropRecord();
        }
        CreatProp(propType);

    }
    public void CreatProp(PropType l_propType)
    {
        // None spawns nothing and leaves the spawner active.
        if (l_propType != PropType.None)
        {
            gameObject.SetActive(false);
            // The object name comes from the enum name, for example "prop_Magnet".
            GameObject prop = GetInstanceObject.GetInstance(gameObject, "prop_" + l_propType);
            MapManager.instance.CreatMapObject(prop);
        }
    }

    /// <summary>
    /// 根据权值比随机算法
    /// </summary>
    /// <param name="P"></param>
    /// <returns></returns>
	int GetRWS(List<int> P)
    {
        // Weights are turned into fractions of the total, and an integer from 0 to 10000 is drawn
        // and scaled into 0..1. The cumulative fractions are then walked. Example: weights [1,3]
        // give [0.25,0.75], so a draw of 5000 (0.5) passes index 0 and returns 1. The 0.001 slack
        // keeps rounding at the top from falling through. A zero total gives NaN fractions, and
        // the final line then returns a uniform index.
        List<float> p = new List<float>();
        float total = 0;
        for (int i = 0; i < P.Count; i++)
        {
            total += P[i];
            // Negative weights are only logged and are still added to the total.
            if (P[i] < 0)
            {
                Debug.LogError(P[i]);
            }
        }
        for (int i = 0; i < P.Count; i++)
        {
            p.Add(P[i] / total);
        }
        float probabilitySum = 0;
        float randomValue = UnityEngine.Random.Range(0, 10000 + 1);
        float randomValueP = randomValue / 10000;
        for (int i = 0; i < p.Count; i++)
        {
            probabilitySum += p[i];
            if (randomValueP <= probabilitySum + 0.001f)
            {
                return i;
            }
        }
        return UnityEngine.Random.Range(0, P.Count);
    }
}
