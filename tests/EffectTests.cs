using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EffectTests
{
    [Fact]
    public void ShortLivedEffectIsGoneAfterThreeSeconds()
    {
        Engine.scenes["Effect"] = () => new GameObject("Splat").AddComponent<DeleteIn3>();
        Engine.Load("Effect");
        Engine.Run(180);
        Assert.NotNull(GameObject.Find("Splat"));
        Engine.Run(1);
        Assert.Null(GameObject.Find("Splat"));
    }
}
