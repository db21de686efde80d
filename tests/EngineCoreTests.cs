using UnityEngine;
using Xunit;
using yaga.code.game.utils;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineCoreTests
{
    [Fact]
    public void LockRotationKeepsItsObjectUprightUnderARotatingParent()
    {
        var parent = new GameObject("parent");
        var child = new GameObject("child");
        child.transform.SetParent(parent.transform);
        child.AddComponent<LockRotation>();
        for (int i = 0; i < 10; i++)
        {
            parent.transform.rotation = Quaternion.Euler(0, 0, 30 * (i + 1));
            EngineLoop.Frames(1);
            Assert.True(Quaternion.Angle(child.transform.rotation, Quaternion.identity) < 0.01f);
        }
        Object.DestroyImmediate(parent);
    }

    [Fact]
    public void YagaMathMeasuresDirectionsAndSegments()
    {
        Assert.Equal(90f, YagaMath.GetAngleInDegrees(Vector2.zero, new Vector2(0, 1)), 3);
        Assert.Equal(new Vector2(0, -1), YagaMath.PointToLineSegment(new Vector2(1, 1), Vector2.zero, new Vector2(2, 0)));
        Assert.Equal(new Vector2(2, -1), YagaMath.PointToLineSegment(new Vector2(-2, 1), Vector2.zero, new Vector2(2, 0)));
        Assert.Equal(1f, YagaMath.IsometricDistanceHack(Vector2.zero, new Vector2(0, 0.7f)), 4);
    }
}
