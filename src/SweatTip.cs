/*
 * Keeps the object at the player's position plus offset. Show fades the alpha from 0 to 1 over
 * 0.4s and slides the offset to (-70,0,0) over 0.5s with OutCubic easing. It then returns the
 * object to ObjectPool. Because Update adds the offset each frame, the slide stays relative to the
 * moving player.
 */
using UnityEngine;

public class SweatTip : MonoBehaviour
{
    public Player player;

    public Vector3 offset = Vector3.zero;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (player != null)
        {
            transform.position = player.transform.position + offset;
        }
    }

    public void Show()
    {
        AnimSystem.AlphaTo(gameObject, 0, 1, 0.4f);

        AnimCallBack back = (obj) =>
        {
            ObjectPool.instance.destroy_usePool(gameObject);
        };

        AnimSystem.CustomMethodToVector3(SetOffset, Vector3.zero, new Vector3(-70f, 0f, 0f), 0.5f, InteType.OutCubic, RepeatType.Once, back);
    }

    /// <summary>
    /// Setter driven by the offset tween in Show.
    /// </summary>
    void SetOffset(Vector3 l_offset)
    {
        offset = l_offset;
    }
}
