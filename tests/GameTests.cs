/*
 * Drives the game through xUnit tests, each on a fresh scene and its own temporary data folder.
 * The constructor routes the console into a private writer, so Debug output and sound lines can be
 * counted, then builds the scene with Start. Tests drive it with Run commands, direct event calls
 * and fields of the Scene, then assert on panels, text, transforms, Time.timeScale and
 * PlayerPrefs. Tests that subscribe to the static EventManager events remove their handlers at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene afresh, with its own data folder, runs its first frame
/// and drives it as the host does, reading the console for sounds and logs.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects every console line written since this test's constructor ran, because each test
    /// gets its own GameTests instance and its own writer.
    /// </summary>
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Some tests reassign this to a rebuilt scene partway through, so helpers such as Catch act on
    /// whichever scene is current.
    /// </summary>
    private Scene game;

    public GameTests()
    {
        // A fresh folder per test changes the PlayerPrefs file path, so PlayerPrefs sees
        // loadedFrom differ and starts from a new, empty set of values instead of scores from
        // other tests.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Debug.Log, LogWarning and LogError all call Console.WriteLine, so redirecting here
        // captures them for Lines.
        Console.SetOut(output);
        game = Start();
    }

    /// <summary>
    /// Builds the scene and runs a zero-length frame. The score test calls this again to rebuild
    /// the game while keeping the same data folder.
    /// </summary>
    private static Scene Start()
    {
        Engine.Reset();
        Scene scene = Scene.Build();
        scene.Frames(0f);
        return scene;
    }

    /// <summary>
    /// Counts lines containing the text as a substring. For example "[sound] countdown (pitch 1)"
    /// does not match "(pitch 1.5)", because the closing bracket must follow the 1.
    /// </summary>
    private int Lines(string text) => output.ToString().Split('\n').Count(l => l.Contains(text));

    /// <summary>
    /// Maps the pivot's Euler y into -180..180 so turns either way can be range-checked. A y of 295
    /// gives ((295 % 360) + 360) % 360 = 295, which is over 180, so the result is -65.
    /// </summary>
    private static float Angle(GameObject pivot) => Mathf.DeltaAngle(0f, pivot.transform.rotation.eulerAngles.y);

    /// <summary>
    /// Places the chosen prefab at the origin before the catch command, so the prefab index picks
    /// which power-up the tests see.
    /// </summary>
    private void Catch(int prefab)
    {
        UnityEngine.Object.Instantiate(game.Prefabs[prefab], Vector3.zero, Quaternion.identity);
        game.Run("catch 0");
    }

    [Fact]
    public void PaddlesSitAtTheirDistanceTurnWithTheirKeysAndStopNear65Degrees()
    {
        // The left paddle is read as the pivot's child, while the right paddle is reached
        // directly, and the two sit on opposite sides at x = 3 and -3.
        Assert.Equal(3f, game.LeftPivot.transform.GetChild(0).localPosition.x);
        Assert.Equal(-3f, game.RightPaddle.transform.localPosition.x);
        game.Run("W 2");
        // The accepted range is 65 to 66.5 degrees, not exactly 65.
        Assert.InRange(Angle(game.RightPivot), 65f, 66.5f);
        game.Run("S 3");
        Assert.InRange(Angle(game.RightPivot), -66.5f, -65f);
        game.Run("DownArrow 2");
        Assert.InRange(Angle(game.LeftPivot), 65f, 66.5f);
        game.Run("UpArrow 3");
        Assert.InRange(Angle(game.LeftPivot), -66.5f, -65f);
    }

    [Fact]
    public void SizeKeyShrinksBothPaddlesThenTheyGrowBackAfterTwoSeconds()
    {
        GameObject[] paddles = { game.LeftPivot.transform.GetChild(0).gameObject, game.RightPaddle };
        game.Run("M");
        game.Run("wait 1.1");
        Assert.All(paddles, p => Assert.Equal(0.2f, p.transform.localScale.x, 4));
        game.Run("wait 2");
        Assert.All(paddles, p => Assert.Equal(1f, p.transform.localScale.x, 4));
    }

    [Fact]
    public void BallPlaysABrickClipOnABrickAndAMetalClipOnTheWall()
    {
        game.Run("hit 0");
        game.Run("hit wall");
        Assert.Equal(1, Lines("[sound] brick"));
        Assert.Equal(1, Lines("[sound] metal"));
    }

    [Fact]
    public void CountdownBeepsThreeTwoOneThenLaunchesTheBallWithAHighBeep()
    {
        Assert.Equal("3", game.CountdownText.text);
        game.Run("wait 1.5");
        Assert.Equal("2", game.CountdownText.text);
        game.Run("wait 1");
        Assert.Equal("1", game.CountdownText.text);
        // Vector3.Equals uses the 1e-5 tolerance of ==, so this accepts a near-zero velocity.
        Assert.Equal(Vector3.zero, game.BallBody.linearVelocity);
        game.Run("wait 0.7");
        Assert.False(game.CountdownText.gameObject.activeSelf);
        Assert.Equal(10f, game.BallBody.linearVelocity.magnitude, 4);
        // Three normal-pitch beeps and one high beep are expected by the time the ball moves.
        Assert.Equal(3, Lines("[sound] countdown (pitch 1)"));
        Assert.Equal(1, Lines("[sound] countdown (pitch 1.5)"));
        game.Run("wait 0.5");
        // After the extra half second the expected pitch is back to 1.
        Assert.Equal(1f, game.Sound.pitch);
    }

    [Fact]
    public void EndScreensFreezeTimeUntilTheirButtonsAndCheatKeysShowTheCheatPanel()
    {
        int nextLevels = 0, restarts = 0;
        Action onNextLevel = () => nextLevels++, onRestart = () => restarts++;
        EventManager.UIEvents.OnNextLevelUnlocked += onNextLevel;
        EventManager.UIEvents.OnRestartLevel += onRestart;

        game.Run("P");
        Assert.True(game.Panels["Win"].activeSelf && game.Panels["Cheat"].activeSelf && game.LowPass.enabled);
        Assert.False(game.Panels["Game"].activeSelf);
        // Time.timeScale and the cheat-sound count are checked together as one tuple.
        Assert.Equal((0f, 1), (Time.timeScale, Lines("[sound] cheat")));
        game.Run("click NextLevel");
        Assert.True(game.Panels["Game"].activeSelf);
        Assert.False(game.Panels["Win"].activeSelf || game.LowPass.enabled);
        Assert.Equal((1f, 1, 0), (Time.timeScale, nextLevels, restarts));
        // Waits after the win screen has closed and time is running again; the expected result is
        // the cheat panel hidden.
        game.Run("wait 2.1");
        Assert.False(game.Panels["Cheat"].activeSelf);

        game.Run("O");
        Assert.True(game.Panels["Lose"].activeSelf && game.LowPass.enabled);
        Assert.Equal(0f, Time.timeScale);
        game.Run("click Retry");
        Assert.False(game.Panels["Lose"].activeSelf || game.LowPass.enabled);
        Assert.Equal((1f, 1, 1), (Time.timeScale, nextLevels, restarts));

        game.Run("O");
        game.Run("click MainMenu");
        // The first Escape is expected to open the pause panel and the second to close it, leaving
        // the main menu shown.
        game.Run("Escape");
        game.Run("Escape");
        Assert.True(game.Panels["MainMenu"].activeSelf);
        Assert.False(game.Panels["Lose"].activeSelf || game.LowPass.enabled || game.Panels["Game"].activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // EventManager events are static, so handlers left attached would keep counting in later
        // tests.
        EventManager.UIEvents.OnNextLevelUnlocked -= onNextLevel;
        EventManager.UIEvents.OnRestartLevel -= onRestart;
    }

    [Fact]
    public void EscapeTogglesPauseByThePanelsStateAndSlidersReachTheMixer()
    {
        game.Run("Escape");
        Assert.True(game.Panels["Pause"].activeSelf && game.LowPass.enabled);
        Assert.False(game.Panels["Game"].activeSelf);
        Assert.Equal(0f, Time.timeScale);
        game.Run("Escape");
        Assert.False(game.Panels["Pause"].activeSelf || game.LowPass.enabled);
        Assert.Equal(1f, Time.timeScale);

        // Activates the pause panel directly, so the next Escape is expected to close it from the
        // panel's state alone.
        game.Panels["Pause"].SetActive(true);
        game.Run("Escape");
        Assert.False(game.Panels["Pause"].activeSelf);

        game.Run("slide Master -10");
        game.Run("slide Music -20");
        game.Run("slide SFX -30");
        float[] values = new[] { "Master", "Music", "SFX" }.Select(n => game.Mixer.GetFloat(n, out float v) ? v : float.NaN).ToArray();
        Assert.Equal(new[] { -10f, -20f, -30f }, values);
    }

    [Fact]
    public void LivesHideAnIconEachEndTheGameAtTheLastAndRefill()
    {
        // Counts only the enabled Image components, so a hidden life icon still exists but is not
        // counted.
        int Lives() => game.LifeIcons.Count(i => i.GetComponent<Image>().enabled);
        game.Run("lifelost");
        Assert.Equal(2, Lives());
        Assert.NotEqual(Vector3.one, game.LifeIcons[0].transform.localScale);
        game.Run("wait 1");
        Assert.All(game.LifeIcons, i => Assert.Equal(Vector3.one, i.transform.localScale));

        game.Run("lifelost");
        Assert.False(game.Panels["Lose"].activeSelf);
        game.Run("lifelost");
        Assert.Equal(1, Lives());
        Assert.True(game.Panels["Lose"].activeSelf);

        // Uses ?. because the event is null when nothing has subscribed.
        EventManager.GameEvents.OnInitializeLevel?.Invoke();
        Assert.Equal(3, Lives());
        game.Run("lifelost");
        // Two added lives after one loss are expected to leave three lives, not four.
        game.Run("addlife");
        game.Run("addlife");
        Assert.Equal(3, Lives());
    }

    [Fact]
    public void ScoreCountsUpAndTheBestIsSavedOnlyWhenBeatenAndReadBackAtTheNextStart()
    {
        game.Run("score 100");
        // Right after the score command, the shown score is between 1 and 99 while counting up to
        // 100.
        Assert.InRange(int.Parse(game.ScoreText.text), 1, 99);
        game.Run("wait 0.5");
        Assert.Equal("100", game.ScoreText.text);
        game.Run("Q");
        game.Run("wait 1");
        Assert.Equal("356", game.ScoreText.text);
        Assert.Equal(Vector3.one, game.ScoreText.transform.localScale);
        game.Run("O");
        Assert.Equal(("Score: 356", "High Score: 356", "0"), (game.FinalScoreText.text, game.HighScoreText.text, game.ScoreText.text));

        // The data folder is unchanged, so the rebuilt game uses the same PlayerPrefs file path
        // and the expected high score is still 356.
        game = Start();
        game.Run("score 10");
        game.Run("wait 0.5");
        game.Run("O");
        Assert.Equal(("Score: 10", "High Score: 356"), (game.FinalScoreText.text, game.HighScoreText.text));

        game.Run("click Retry");
        game.Run("score 500");
        game.Run("O");
        // Reads the stored value under "Highscore" to check that the beaten record was saved, not
        // only shown.
        Assert.Equal(("Score: 500", "High Score: 500", 500), (game.FinalScoreText.text, game.HighScoreText.text, PlayerPrefs.GetInt("Highscore", 0)));
    }

    [Theory]
    [InlineData(0, 1.5f)]
    [InlineData(1, 0.5f)]
    public void PaddlePowerUpResizesThePaddleUntilItsTimeIsUpThenGoes(int prefab, float size)
    {
        Catch(prefab);
        GameObject pickup = game.PowerUps()[0];
        // Right after the catch, the pickup is expected to stay in the scene, invisible and
        // without an enabled collider.
        Assert.False(pickup.GetComponent<MeshRenderer>().enabled || pickup.GetComponent<Collider>().enabled);
        game.Run("wait 1");
        Assert.Equal(size, game.RightPaddle.transform.localScale.x, 4);
        game.Run("wait 5");
        Assert.Equal(1f, game.RightPaddle.transform.localScale.x, 4);
        Assert.Empty(game.PowerUps());
    }

    [Fact]
    public void ExplosionPowerUpTriggersOnPickupAndStopsWhenItsTimeIsUp()
    {
        List<bool> triggers = new List<bool>();
        Action<bool> record = triggers.Add;
        EventManager.GameEvents.OnExplosionTrigger += record;
        Catch(2);
        Assert.Equal(new[] { true }, triggers);
        game.Run("wait 5");
        Assert.Equal(new[] { true, false }, triggers);
        Assert.Empty(game.PowerUps());
        EventManager.GameEvents.OnExplosionTrigger -= record;
    }

    [Theory]
    [InlineData(3, 20f)]
    [InlineData(4, 5f)]
    public void SpeedPowerUpChangesTheBallsSpeedUntilItEnds(int prefab, float speed)
    {
        // A wait of 3.2 covers the countdown's 1.5 + 1 + 0.7 seconds, so the ball is already
        // moving before the power-up is caught.
        game.Run("wait 3.2");
        Catch(prefab);
        Assert.Equal(speed, game.BallVelocity.moveSpeed);
        Assert.Equal(speed, game.BallBody.linearVelocity.magnitude, 4);
        game.Run("wait 5");
        Assert.Equal(10f, game.BallVelocity.moveSpeed);
        Assert.Equal(10f, game.BallBody.linearVelocity.magnitude, 4);
    }

    [Fact]
    public void NewPowerUpMovesSidewaysAtItsMoveSpeed()
    {
        game.Run("spawn 0 0 0");
        Vector3 velocity = game.PowerUps()[0].GetComponent<Rigidbody>().linearVelocity;
        // Only the speed along x is fixed, so the absolute value accepts movement either way.
        Assert.Equal(new Vector3(3f, 0f, 0f), new Vector3(Math.Abs(velocity.x), velocity.y, velocity.z));
    }

    [Fact]
    public void PowerUpSpawnsAtTheSentPositionAndAtTheLastBrickWhenItIsDestroyed()
    {
        game.Run("spawn 1 2 3");
        GameObject spawned = Assert.Single(game.PowerUps());
        Assert.Equal(new Vector3(1f, 2f, 3f), spawned.transform.position);
        Assert.Contains(game.Prefabs, p => spawned.name == p.name + "(Clone)");

        // Passing the wall instead of a brick is expected to spawn nothing.
        game.Spawner.SpawnPowerUpWhenCorrectBlockIsDestroyed(game.Wall);
        Assert.Single(game.PowerUps());
        GameObject last = game.Bricks.transform.GetChild(5).gameObject;
        // Leaves the chosen brick as the only entry in FinalGameObjects, so destroying it counts
        // as destroying the last brick.
        game.Level.FinalGameObjects.RemoveAll(b => b != last);
        game.Run("brick 5");
        Assert.Equal(last.transform.position, game.PowerUps()[1].transform.position);
    }

    [Fact]
    public void LevelKeepsTheBricksOnOpaqueTexelsAndClampsAUvOfOne()
    {
        Assert.Equal(12, game.Bricks.transform.childCount);
        // Compares the sequences in order, so the bricks must be the twelve children in child
        // order.
        Assert.Equal(Enumerable.Range(0, 12).Select(i => game.Bricks.transform.GetChild(i).gameObject), game.Level.FinalGameObjects);

        Engine.Reset();
        game = Scene.Build();
        GameObject brick = game.Bricks.transform.GetChild(0).gameObject;
        brick.GetComponent<MeshFilter>().mesh.uv = new[] { new Vector2(1f, 1f) };
        // The UV is changed before the first frame, so that frame is expected to treat this brick
        // as sitting on a UV of (1, 1).
        game.Frames(0f);
        Assert.True(brick == null);
    }

    [Fact]
    public void LoadTextureButtonPutsTheCustomTextureOnTheBricksOrLogsThatItIsMissing()
    {
        // Kept so Assert.Same can check that a failed load leaves the same texture object on the
        // bricks.
        Texture2D level = game.BricksRenderer.material.mainTexture;
        game.Run("click LoadTexture");
        Assert.Equal(1, Lines($"Error: No custom texture at {Application.persistentDataPath}"));
        Assert.Same(level, game.BricksRenderer.material.mainTexture);

        // Copies the sample image from the test output folder into this test's data folder, where
        // the LoadTexture button is expected to find it.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "CustomTexture.png"), Path.Combine(Application.persistentDataPath, "CustomTexture.png"));
        game.Run("click LoadTexture");
        Texture2D custom = game.BricksRenderer.material.mainTexture;
        Assert.Equal((2, 2), (custom.width, custom.height));
    }
}
