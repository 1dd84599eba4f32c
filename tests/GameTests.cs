/*
 * Drives whole levels through text commands sent to the shared Host, such as wait, enter, click,
 * hit, key, slider and move. Each test then checks the resulting GamePlay fields, PlayerPrefs
 * values, timer.timeLeft and the UI text it finds by object name. Play is always called first, so
 * every check sees a level that has had the same starting wait. Host, timer and PlayerPrefs are
 * static and shared, so parallel runs are turned off to stop one test's commands from landing in
 * another's level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays levels through the host, as a person typing its commands would.</summary>
public class GameTests
{
    /// <summary>
    /// Each string is a key=value setting handed to Host.Start before the level starts. The "wait
    /// 4" then lets setup run before the game is returned.
    /// </summary>
    static GamePlay Play(params string[] prefs)
    {
        Host.Start(prefs);
        Host.Run("wait 4");
        return Host.Game;
    }

    static void Run(params string[] commands)
    {
        // The commands run one after another, and the order matters. For example, "enter
        // Target(Clone)" followed by "wait 2.1" lets the win sequence advance before anything is
        // checked.
        foreach (string command in commands) { Host.Run(command); }
    }

    static string Panels(GamePlay gp)
    {
        // Lists the indices of the active UI entries, separated by spaces. Entries that are null
        // or destroyed test false in Unity's bool conversion, so they are skipped. If UI[5] and
        // UI[9] are active the result is "5 9", and if none are active it is "".
        return string.Join(" ", Enumerable.Range(0, gp.UI.Length).Where(i => gp.UI[i] && gp.UI[i].activeSelf));
    }

    static string Shown(string text)
    {
        // GameObject.Find only returns active objects, so asking for hidden text ends in a
        // NullReferenceException rather than an empty string.
        return GameObject.Find(text).GetComponent<Text>().text;
    }

    static float Health(GamePlay gp)
    {
        return gp.healthSlider.GetComponent<Slider>().value;
    }

    /// <summary>
    /// Level 1 uses the crane and level 2 the truck. Positions are multiples of 10, so level 2
    /// expects the truck at x 20 and the target at x 30. The timer may read from limit-1 to limit,
    /// which is 119 to 120 for level 1. Only level 1 also shows panel 10.
    /// </summary>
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
        Assert.Equal(level == 1 ? "5 9 10" : "5 9", Panels(gp));
        Assert.Equal("LEVEL : " + level, Shown("Distance_mesh"));
    }

    /// <summary>
    /// Reaching the target hides it, pays 500 coins and tips the truck's load. After the wait,
    /// progress goes from 1 to 2. The cast applies to timeLeft before the multiply, so 60.7 seconds
    /// left gives 1000 + 1000 + 600 = 2600. One wait later, the same text shows the time instead.
    /// </summary>
    [Fact]
    public void ParkingTheTruckTipsItsLoadThenWinsWithItsScore()
    {
        GamePlay gp = Play("car=1", "CurrentLevel=2", "Car1Level=1");
        Run("enter Target(Clone)");

        Assert.False(gp.EnemyContainer.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(500, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("COIN TARGET : 0 / 500", Shown("parking_txt"));
        Assert.NotEqual(0f, gp.PlayerVehicle.GetComponent<TruckDhala>().dhala.localRotation.eulerAngles.x);
        Assert.Equal("5", Panels(gp));
        Run("wait 2.1");
        Assert.Equal("0", Panels(gp));
        Assert.Equal(2, PlayerPrefs.GetInt("Car1Level"));
        int score = 1000 + 100 * 10 + (int)timer.timeLeft * 10;
        Assert.Equal(score, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal("Score : " + score, Shown("score_txt"));
        Run("wait 1");
        Assert.Equal("Time : " + (int)timer.timeLeft, Shown("score_txt"));
    }

    /// <summary>
    /// Touching the prop before parking does nothing. Parking hands the view to the crane camera
    /// and turns off camera switching. The slider command turns the crane base 40 degrees, and the
    /// task text changes. Touching the prop again wins, and Car2Level then reads 1.
    /// </summary>
    [Fact]
    public void TheCraneTaskIsWonAtThePropOnlyAfterParking()
    {
        GamePlay gp = Play("car=2", "CurrentLevel=1");
        CraneControll crane = gp.PlayerVehicle.GetComponent<CraneControll>();
        Run("enter Prop0(Clone)");
        Assert.False(gp.Win);

        Run("enter Target(Clone)");
        Assert.Equal("5 13", Panels(gp));
        Assert.Equal(500, PlayerPrefs.GetInt("Coin"));
        Assert.False(gp.MainCamera.activeSelf);
        Assert.True(crane.craneCamera.activeSelf);
        Assert.False(gp.camChange.interactable);
        Assert.Equal("L", Shown("task"));
        Run("slider craneBaseSlider 40", "wait 1");
        Assert.Equal("Lift the load", Shown("task"));
        Assert.Equal(40f, crane.craneBase.localRotation.eulerAngles.y);
        Run("enter Prop0(Clone)");
        Assert.Equal("0", Panels(gp));
        Assert.Equal(1, PlayerPrefs.GetInt("Car2Level"));
    }

    /// <summary>
    /// The score text is captured just after the click. It must not change during the next wait,
    /// which shows that the old level has stopped updating. Next stores level 3, while Retry keeps
    /// level 2.
    /// </summary>
    [Theory]
    [InlineData("Next", "Play", "CurrentLevel", 3)]
    [InlineData("Retry", "Play", "CurrentLevel", 2)]
    [InlineData("Level", "Menu", "UINumber", 2)]
    [InlineData("Menu", "Menu", "UINumber", 0)]
    [InlineData("Quit_app", "LevelSelection", "CurrentLevel", 2)]
    public void LeavingAWonLevelLoadsItsSceneAndStopsTheOldOne(string button, string scene, string pref, int value)
    {
        Play("car=1", "CurrentLevel=2", "UINumber=5");
        Run("enter Target(Clone)", "wait 2.1");
        Text score = GameObject.Find("score_txt").GetComponent<Text>();
        Run("click " + button, "wait 0.1");
        string shown = score.text;
        Run("wait 4");

        Assert.Equal(scene, Engine.scene);
        Assert.Equal(value, PlayerPrefs.GetInt(pref));
        Assert.Equal(shown, score.text);
        if (scene == "Play") { Assert.Equal("LEVEL : " + value, Shown("Distance_mesh")); }
    }

    [Fact]
    public void CheckPostionStepsTheTargetThroughThePositions()
    {
        GamePlay gp = Play("car=1", "CurrentLevel=2");
        Transform target = gp.EnemyContainer.transform.GetChild(0);
        Run("click checkPostion");
        foreach (int position in new[] { 0, 1, 2 })
        {
            Run("wait 5");
            Assert.Equal(10f * position, target.position.x);
        }
    }

    /// <summary>
    /// Winning level 4 with saved progress 1 leaves progress at 1. Level 20 with 19 saved also
    /// keeps 19 and shows panel 2 instead of 0. The truck test shows the raise: level 2 with
    /// progress 1 saved stores 2.
    /// </summary>
    [Theory]
    [InlineData(4, 1, 1, "0")]
    [InlineData(20, 19, 19, "2")]
    public void ProgressRisesOnlyOnTheFrontierLevelBelow20(int level, int saved, int progress, string panel)
    {
        GamePlay gp = Play("car=1", "CurrentLevel=" + level, "Car1Level=" + saved);
        Run("enter Target(Clone)", "wait 2.1");
        Assert.Equal(panel, Panels(gp));
        Assert.Equal(progress, PlayerPrefs.GetInt("Car1Level"));
    }

    /// <summary>
    /// After a win (panel 0), a declined extra time (panel 4) or a crash (panel 1), more clicks and
    /// hits must change neither the panel nor TotalScore.
    /// </summary>
    [Theory]
    [InlineData("enter Target(Clone)", "0")]
    [InlineData("click cancelMoreTime", "4")]
    [InlineData("hit 200", "1")]
    public void ALevelEndsOnlyOnce(string ending, string panel)
    {
        GamePlay gp = Play("car=1", "CurrentLevel=2");
        Run(ending, "wait 2.1");
        int score = PlayerPrefs.GetInt("TotalScore");
        Run("click LeveComplete", "click Timeup", "click levelFailed", "hit 200", "wait 1");
        Assert.Equal(panel, Panels(gp));
        Assert.Equal(score, PlayerPrefs.GetInt("TotalScore"));
    }

    [Fact]
    public void DamageLowersLifeToAnExtraLifeOffer()
    {
        GamePlay gp = Play("car=1", "CurrentLevel=2", "Coin=150");
        Run("hit 30");
        Assert.Equal(70f, Health(gp));
        Run("hit 90");
        Assert.Equal(0f, Health(gp));
        Assert.Equal("11", Panels(gp));
        Run("click getMoreLife");
        Assert.Equal("5 9", Panels(gp));
        Assert.Equal(20f, Health(gp));
        Assert.Equal(50, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void RunningOutOfTimeFreezesTheGameUntilMoreTimeIsBought()
    {
        GamePlay gp = Play("car=1", "CurrentLevel=2", "Coin=150");
        Run("wait 71");
        Assert.Equal("12", Panels(gp));
        Assert.Equal(0, Time.timeScale);
        Run("key Escape", "click getMoreTime", "wait 1");
        Assert.Equal("5 9", Panels(gp));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(50, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(19f, timer.timeLeft);
    }

    /// <summary>
    /// 99 coins gives the plain failure panels (1 or 4), while 100 coins gives the offers (11 or
    /// 12).
    /// </summary>
    [Theory]
    [InlineData("Coin=99", "hit 100", "1")]
    [InlineData("Coin=100", "hit 100", "11")]
    [InlineData("Coin=99", "wait 71", "4")]
    [InlineData("Coin=100", "wait 71", "12")]
    public void OffersNeedAHundredCoins(string coins, string ending, string panel)
    {
        GamePlay gp = Play("car=1", "CurrentLevel=2", coins);
        Run(ending);
        Assert.Equal(panel, Panels(gp));
    }

    [Fact]
    public void PauseStopsTheCountdownAndTheSoundUntilResume()
    {
        GamePlay gp = Play("car=1", "CurrentLevel=2");
        Run("key Escape");
        float left = timer.timeLeft;
        Run("wait 2");
        Assert.Equal("3", Panels(gp));
        Assert.Equal(left, timer.timeLeft);
        Assert.True(AudioListener.pause);
        Run("click Resume", "wait 1");
        Assert.Equal("5 9", Panels(gp));
        Assert.False(AudioListener.pause);
        Assert.True(timer.timeLeft < left);
    }

    /// <summary>
    /// A Controller value of 0 shows tut[1] and a value of 1 shows tut[0]. Hiding the tutorial
    /// stores UIcheck as 1.
    /// </summary>
    [Theory]
    [InlineData("Controller=0", 1)]
    [InlineData("Controller=1", 0)]
    public void TheTutorialShowsTheControllersPageUntilHidden(string controller, int page)
    {
        GamePlay gp = Play("car=1", "CurrentLevel=1", controller);
        Assert.True(gp.tut[page].activeSelf);
        Assert.False(gp.tut[1 - page].activeSelf);
        Run("click hideTutorial");
        Assert.Equal("5 9", Panels(gp));
        Assert.Equal(1, PlayerPrefs.GetInt("UIcheck"));
    }

    [Fact]
    public void NoTutorialOnceHiddenSixTimes()
    {
        GamePlay gp = Play("car=1", "CurrentLevel=1", "UIcheck=6");
        Assert.Equal("5 9", Panels(gp));
    }

    [Fact]
    public void WarningCancelResetAndTheArrowFollowTheLevel()
    {
        GamePlay gp = Play("car=1", "CurrentLevel=2", "Coin=150");
        Run("hit 100", "click warning_cancel", "wait 1");
        Assert.Equal("5 9", Panels(gp));
        Assert.True(timer.timeLeft < 69);
        Run("move 5 1 7", "click resetPostion");
        Assert.Equal(20f, gp.PlayerVehicle.transform.position.x);
        Assert.Equal(20f, gp.PlayerVehicle.transform.position.z);
        Run("move 40 -2.1 20", "wait 0.1");
        Assert.Equal(-90f, gp.arrow.transform.rotation.eulerAngles.y, 3);
        Run("enter Target(Clone)", "move 30 -2.1 0", "wait 0.1");
        Assert.Equal(-90f, gp.arrow.transform.rotation.eulerAngles.y, 3);
    }
}
