/*
 * At start, all TestConfig records are loaded and the count and each record are logged as JSON.
 */
using UnityEngine;

public class TestMono : MonoBehaviour
{
    void Start()
    {
        var datas = ConfigDataManager.GetConfig<TestConfig>();
        Debug.Log("Resoult Count : " + datas.Count);
        for (int i = 0; i < datas.Count; i++)
        {
            Debug.Log("Resoult : " + JsonUtility.ToJson(datas[i]));
        }
    }

    void Update()
    {

    }
}
