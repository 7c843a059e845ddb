using UnityEngine;
using Xunit;

public class PrologueTests
{
    [Fact]
    public void TappingThroughSetsTheFlagAndLoadsTheGame()
    {
        Play.NewDevice();
        Play.Start(3);
        Assert.False(csData.Inst.GetBool(csWords.PROLOGUE));
        Play.Do("tap");
        Engine.Run(2);
        Assert.True(csData.Inst.GetBool(csWords.PROLOGUE));
        Assert.NotNull(Object.FindObjectOfType<csGameController>());
    }
}
