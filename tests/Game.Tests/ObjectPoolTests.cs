/*
 * Checks that an effect added through the pool with the following flag is parented to its target
 * and placed at the target's world position.
 */
using UnityEngine;
using Xunit;

public class ObjectPoolTests : EngineTest
{
    [Fact]
    public void FollowingEffectSitsAtItsParentsOrigin()
    {
        new GameObject("ObjectPool").AddComponent<ObjectPool>();
        Transform player = new GameObject("player").transform;
        player.position = new Vector3(5, 3, 0);
        GameObject fx = ObjectPool.instance.AddFX(player, "fx_Prop01", 1, true);
        Assert.Same(player, fx.transform.parent);
        Assert.Equal(player.position, fx.transform.position);
    }
}
