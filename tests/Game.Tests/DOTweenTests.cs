using DG.Tweening;
using UnityEngine;
using Xunit;

public class DOTweenTests
{
    public DOTweenTests() { EngineHost.Reset(); }

    [Fact]
    public void TweenInterpolatesToItsEndAndCallsOnComplete()
    {
        Transform t = new GameObject("t").transform;
        bool completed = false;
        t.DOLocalMove(new Vector3(10, 0, 0), 1f).SetEase(Ease.Linear).OnComplete(() => completed = true);
        EngineHost.Run(0.5f);
        Assert.Equal(5f, t.localPosition.x, 2);
        Assert.False(completed);
        EngineHost.Run(0.6f);
        Assert.Equal(new Vector3(10, 0, 0), t.localPosition);
        Assert.True(completed);
    }

    [Fact]
    public void DelayedTweenWaitsBeforeMoving()
    {
        float v = 0;
        DOTween.To(() => v, x => v = x, 1f, 0.5f).SetDelay(1f);
        EngineHost.Run(0.9f);
        Assert.Equal(0f, v);
        EngineHost.Run(0.7f);
        Assert.Equal(1f, v);
    }

    [Fact]
    public void YoyoLoopsGoThereAndBackThenComplete()
    {
        int v = 0, completions = 0;
        DOTween.To(() => v, x => v = x, 100, 1f).SetLoops(2, LoopType.Yoyo).OnComplete(() => completions++);
        EngineHost.Run(1f);
        Assert.Equal(100, v);
        Assert.Equal(0, completions);
        EngineHost.Run(1.1f);
        Assert.Equal(0, v);
        Assert.Equal(1, completions);
    }
}
