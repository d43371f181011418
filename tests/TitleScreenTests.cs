using UnityEngine;
using Xunit;

public class TitleScreenTests
{
    [Fact]
    public void PlayerLevelRuns()
    {
        Host.Boot(5, Host.PlayerLevel);
        Engine.Run(1);
        Assert.Equal(Vector3.zero, PlayerState.ps.transform.position);
        Input.SetAxis("Horizontal", 1);
        Engine.Run(1);
        Assert.True(PlayerState.ps.transform.position.x > 5);
    }
}
