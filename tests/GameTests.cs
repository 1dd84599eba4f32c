using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays levels through the host, as a person typing its commands would.</summary>
public class GameTests
{
    static GamePlay Play(params string[] prefs)
    {
        Host.Start(prefs);
        Host.Run("wait 4");
        return Host.Game;
    }

    [Theory]
    [InlineData(1, "Crane1(Clone)", 0, 1, 120, 0.9f)]
    [InlineData(2, "Truck1(Clone)", 2, 3, 70, 2.1f)]
    public void StartingALevelPlacesItsVehicleTargetLimitAndArrow(int level, string vehicle, int spawn, int target, int limit, float arrowHeight)
    {
        GamePlay gp = Play("car=1", "CurrentLevel=" + level);

        Assert.Equal(vehicle, gp.PlayerVehicle.name);
        Assert.Equal(10f * spawn, gp.PlayerVehicle.transform.position.x);
        Transform shown = gp.EnemyContainer.transform.GetChild(0);
        Assert.True(shown.gameObject.activeSelf);
        Assert.Equal(10f * target, shown.position.x);
        Assert.InRange(timer.timeLeft, limit - 1, limit);
        Assert.Equal(arrowHeight, gp.arrow.transform.localPosition.y);
        Assert.True(gp.UI[5].activeSelf);
        Assert.Equal(level == 1, gp.UI[10].activeSelf);
        Assert.Equal("LEVEL : " + level, GameObject.Find("Distance_mesh").GetComponent<UnityEngine.UI.Text>().text);
    }
}
