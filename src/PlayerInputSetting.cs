/*
 * Binds the InputServer singleton's input callbacks straight to this object's Player methods.
 * Start does this once. SetInput can be called again to rebind, and each plain assignment replaces
 * the earlier delegate.
 */
using UnityEngine;

public class PlayerInputSetting : MonoBehaviour
{
    Player player;
    void Start()
    {
        player = GetComponent<Player>();
        SetInput();
    }
    public void SetInput()
    {
        // The Player is fetched again so a call made before Start still finds it.
        player = GetComponent<Player>();
        InputServer.instance.shrink = new CallBack(player.shrink);
        InputServer.instance.unShrink = new CallBack(player.unShrink);
        InputServer.instance.Extend = new CallBack(player.Extend);
        InputServer.instance.unExtend = new CallBack(player.unExtend);
        InputServer.instance.Shoot = new CallBack(player.Shoot);
        InputServer.instance.Shoot_left = new CallBack(player.Shoot_left);
        InputServer.instance.Break = new CallBack(player.Break);
        InputServer.instance.swing = new CallBack<lineForceDir>(player.swing);
    }
}
