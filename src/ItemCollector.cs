/*
 * A gem piece laid in a level: the player picks it up by touching it. Instance stands for the pieces
 * on the map (null when there are none); CheckAndSendNum sends ItemCollectInfo with the number picked
 * up and the number laid, for the in-game counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCollector : MonoBehaviour
{
    static List<ItemCollector> items = new List<ItemCollector>();
    public bool isCollected;

    public static ItemCollector Instance
    {
        get { return items.Count > 0 ? items[0] : null; }
    }

    void Awake()
    {
        items.Add(this);
    }

    void OnDestroy()
    {
        items.Remove(this);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isCollected || other.GetComponent<Player>() == null)
        {
            return;
        }
        isCollected = true;
        gameObject.SetActive(false);
        CheckAndSendNum();
    }

    public bool IsAllCollected()
    {
        return items.TrueForAll(item => item.isCollected);
    }

    public void CheckAndSendNum()
    {
        GlobalEvent.DispatchEvent(EventEnum.ItemCollectInfo, items.FindAll(item => item.isCollected).Count, items.Count);
    }
}
