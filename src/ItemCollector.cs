/*
 * A gem piece laid in a level: the player picks it up by touching it, which hides its art (the children). Instance
 * stands for the pieces on the map (null when there are none): a piece counts while it is active, so a
 * piece that the map puts back into the object pool leaves the count and one taken out of it starts
 * again. CheckAndSendNum sends ItemCollectInfo with the number picked up and the number laid, for the
 * in-game counter.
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

    void OnEnable()
    {
        isCollected = false;
        ShowArt(true);
        items.Add(this);
    }

    void OnDisable()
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
        ShowArt(false);
        CheckAndSendNum();
    }

    void ShowArt(bool show)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(show);
        }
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
