/*
 * Checks the two pooling layers. PoolManager needs a scene object named PoolManager before Init,
 * then hands out named GameObject pools under per-kind controllers; a pool parks at most Size
 * objects as inactive children under that object, destroys extras, and Get returns them oldest
 * first, or null once empty. Release destroys everything pooled and clears the controllers.
 * Core.ObjectPool recycles plain collections, empties them before handing them out again, and
 * ignores a null return.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PoolTests : GameTest
{
    [Fact]
    public void PoolKeepsRecycledObjectsUnderItsRootAndHandsOutTheOldestFirst()
    {
        var root = new GameObject("PoolManager");
        PoolManager pools = Singleton<PoolManager>.Instance;
        pools.Init();
        GameObjectPool pool = pools.EffectControler.GetPool("spark");
        Assert.Same(pool, pools.EffectControler.GetPool("spark"));
        Assert.Null(pools.EffectControler.GetPool(""));

        // With Size 2, the third recycled object is destroyed rather than parked.
        pool.Size = 2;
        GameObject a = new GameObject("a"), b = new GameObject("b"), c = new GameObject("c");
        pool.Recycle(a);
        pool.Recycle(b);
        pool.Recycle(c);
        Host.Frame();
        Assert.False(a.activeSelf);
        Assert.Equal("PoolManager/Effect/spark/a", Host.PathOf(a));
        Assert.True(c == null);

        Assert.Same(a, pool.Get());
        Assert.True(a.activeSelf);
        Assert.Same(b, pool.Get());
        Assert.Null(pool.Get());
    }

    [Fact]
    public void InitNeedsAPoolManagerObjectAndReleaseDestroysWhatIsPooled()
    {
        // Init looks for the object by name, so without it the controllers stay null.
        PoolManager pools = new GameObject("Pools").AddComponent<PoolManager>();
        pools.Init();
        Assert.Null(pools.ModelControler);

        new GameObject("PoolManager");
        pools.Init();
        var kept = new GameObject("kept");
        pools.ModelControler.GetPool("unit").Recycle(kept);
        pools.Release();
        Host.Frame();
        Assert.True(kept == null);
        Assert.Null(pools.ModelControler);
    }

    [Fact]
    public void ObjectPoolReturnsWhatWasGivenBackAndClearsTakenLists()
    {
        var list = Core.ObjectPool.TakeListInt();
        list.Add(7);
        Core.ObjectPool.Return(list);
        Core.ObjectPool.Return<List<int>>(null);
        var again = Core.ObjectPool.TakeListInt();
        Assert.Same(list, again);
        Assert.Empty(again);
        Assert.NotSame(again, Core.ObjectPool.Take<List<int>>());
    }
}
