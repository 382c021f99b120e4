/*
 * Plays the game through the same Host.Start and Host.Run calls that a stdin session uses, and
 * checks the Console text caught in a StringWriter, GUI.drawn and the game's static fields. xUnit
 * makes a new instance for each test, so each test sees only its own output. Tests run one at a
 * time because they share Engine.objects, Time, Input and the scripts' statics. Each test starts
 * with Host.Start, which clears the scene. Some tests put a stale value in a static before
 * starting, to show that the level's Start clears it. Clicks are given on the scripts' 1024x768
 * canvas and scaled to the host's 1280x720 screen.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a level as the host builds it; the scene and the game's statics are shared.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests() { System.Console.SetOut(output); }

    // A click on a point of the scripts' 1024x768 canvas, on the host's 1280x720 screen.
    static void Click(float x, float y) { Host.Run("click " + x * 1.25f + " " + y * 0.9375f); }
    /// <summary>
    /// The point (899, 643) lies inside the fire button, which PlayerController draws from 824 to
    /// 974 across and from 568 to 718 down on the canvas.
    /// </summary>
    static void Fire() { Click(899, 643); }
    /// <summary>
    /// Returns the first such component on an active object, or null when there is none.
    /// </summary>
    static T Find<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
    /// <summary>
    /// Counts only active objects, so neither the inactive enemy template nor a removed enemy is
    /// counted.
    /// </summary>
    static int Live<T>() where T : Component { return Engine.Live().Count(g => g.GetComponent<T>()); }

    [Fact]
    public void MenuPlaysRatesAndQuits()
    {
        Host.Start("MenuScene");
        Click(328, 656);
        Assert.Contains("Application.OpenURL", output.ToString());
        // A low value shows that the Play click restores the bar to its full 200.
        PlayerController.playerHealtBarWidht = 5;
        Click(328, 416);
        Assert.Equal(200, PlayerController.playerHealtBarWidht);
        // Level 1 is selectionScene, in the level order that Host.Start sets.
        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains("Sound playButton\nInterstitial shown\nLoaded level selectionScene", output.ToString());
        // A fresh start is needed because Build gives selectionScene no objects, so nothing there
        // would read the escape key.
        Host.Start("MenuScene");
        Host.Run("key escape");
        Assert.True(Application.quit);
    }

    [Fact]
    public void PauseFreezesResumesReplaysAndLeaves()
    {
        Host.Start("GameScene");
        Host.Run("key escape");
        // A timeScale of 0 makes every later frame's deltaTime 0, so game time stands still.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Box bgLayerStyle at 321,137 size 639x445", GUI.drawn);
        Assert.Contains("Interstitial shown", output.ToString());
        Click(510, 365);
        Assert.Equal(1, Time.timeScale);
        // Extra frames let OnGUI run again after the resume, so the drawn list no longer holds the
        // pause panel.
        Host.Run("wait 0.1");
        Assert.DoesNotContain(GUI.drawn, d => d.StartsWith("Box bgLayerStyle"));

        PauseController_Script pause = Find<PauseController_Script>();
        Host.Run("key escape");
        Click(510, 460);
        Assert.Equal(1, Time.timeScale);
        // Restart reloads GameScene, so the pause script found now is a new instance.
        Assert.NotSame(pause, Find<PauseController_Script>());
        Assert.Equal(2, Application.loadedLevel);
        Host.Run("key escape");
        Click(510, 555);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void HealthAtZeroEndsTheGame()
    {
        Host.Start("GameScene");
        // At zero, PlayerController's Update sets GameOver_Script.gameOver on the next frame.
        PlayerController.playerHealtBarWidht = 0;
        Host.Run("wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Box bgLayerStyle at 321,137 size 639x445", GUI.drawn);
        Assert.DoesNotContain(GUI.drawn, d => d.Contains("Times Up"));
        GameOver_Script gameOver = Find<GameOver_Script>();
        Click(515, 435);
        Assert.Equal(200, PlayerController.playerHealtBarWidht);
        Assert.NotSame(gameOver, Find<GameOver_Script>());
        Assert.Equal(2, Application.loadedLevel);

        PlayerController.playerHealtBarWidht = 0;
        Host.Run("wait 0.1");
        Click(515, 545);
        Assert.Equal(200, PlayerController.playerHealtBarWidht);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void EnemiesShootThePlayer()
    {
        Host.Start("GameScene");
        PlayerController.playerHealtBarWidht = 200;
        // A wait of 10 seconds is 300 frames of 1/30 s, enough for enemies from the spawn points
        // at z 25 and 30 to come in and fire.
        Host.Run("wait 10");
        // Two enemies, each at most twice a second.
        Assert.InRange(PlayerController.playerHealtBarWidht, 158, 199);
        Assert.NotNull(GameObject.Find("BloodEffect(Clone)"));
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
    }

    [Fact]
    public void BodyShotsAndHeadShotsKillEnemies()
    {
        Host.Start("GameScene");
        Host.Run("wait 10");
        Host.Run("touch 1000 300 0 8");
        // Touch input lasts a single frame, so the camera keeps the angle the drag gave it, and
        // Fire shoots along that angle.
        Fire();
        Assert.DoesNotContain("Sound", output.ToString());

        Host.Run("touch 1000 300 0 -18");
        Fire();
        Fire();
        EnemyAI dead = Engine.Live().Select(g => g.GetComponent<EnemyAI>()).First(e => e && e.isDestroy);
        Assert.Contains("Sound fireButton\nSound death", output.ToString());
        Assert.False(dead.GetComponent<NavMeshAgent>().enabled);
        Assert.Equal(1, StartWaves.EnemiesCounter);
        Assert.Equal(1, StartWaves.EnemiesDie);
        // About three seconds after it dies, the enemy is removed, leaving one live enemy.
        Host.Run("wait 3.1");
        Assert.Equal(1, Live<EnemyAI>());

        Host.Run("touch 1000 300 0 10");
        Fire();
        Assert.Contains("I m Head", output.ToString());
        Assert.Equal(0, StartWaves.EnemiesCounter);
        Assert.Equal(2, StartWaves.EnemiesDie);
        Host.Run("wait 3.1");
        // With the counter back at 0, StartWaves spawns a fresh pair of enemies.
        Assert.Equal(2, Live<EnemyAI>());
        Assert.Equal(2, output.ToString().Split("Sound fireButton").Length - 1);
    }

    [Fact]
    public void NextWaveComesWhenTheLastEnemyDies()
    {
        // These stale counts must be reset by StartWaves.Start, or no first wave would spawn.
        StartWaves.EnemiesCounter = 3;
        StartWaves.EnemiesDie = 3;
        Host.Start("GameScene");
        Host.Run("wait 10");
        Assert.Equal(2, StartWaves.EnemiesCounter);
        Assert.Equal(2, Live<EnemyAI>());
        Host.Run("touch 1000 300 0 -10");
        Fire();
        Fire();
        Host.Run("wait 3.1");
        Fire();
        Fire();
        Host.Run("wait 0.1");
        Assert.Equal(2, StartWaves.EnemiesDie);
        Assert.Equal(2, StartWaves.EnemiesCounter);
        Assert.Equal(3, Live<EnemyAI>());
    }

    [Fact]
    public void PickupHealsOnlyThePlayer()
    {
        Host.Start("GameScene");
        PlayerController.playerHealtBarWidht = 50;
        // A crate with the default radius 0.5 shows that another object touching the pickup
        // neither heals nor removes it.
        new GameObject("Crate").AddComponent<Collider>();
        Host.Run("move Crate 8 0 0");
        Assert.Equal(50, PlayerController.playerHealtBarWidht);
        Assert.NotNull(GameObject.Find("Cure"));
        // At x 8 the player's centre is closer than 3.5 + 0.5 to the cure, so the overlap heals
        // it.
        Host.Run("move Player 8 0 0");
        Assert.Equal(200, PlayerController.playerHealtBarWidht);
        Assert.Null(GameObject.Find("Cure"));
    }

    [Fact]
    public void RightTouchTurnsTheCamera()
    {
        Host.Start("GameScene");
        Transform camera = GameObject.Find("So").transform;
        // A drag at x 550 leaves the camera unchanged while one at 560 turns it, so the turning
        // area begins between those two points.
        Host.Run("touch 550 300 40 40");
        Assert.Equal(Vector3.zero, camera.localEulerAngles);
        Host.Run("touch 560 300 40 -1000");
        Assert.Equal(20, camera.localEulerAngles.y, 3);
        Assert.Equal(60, camera.localEulerAngles.x);
        // A still finger on the left with the drag on the right.
        Input.touches = new[] { new Touch(), new Touch { phase = TouchPhase.Moved, position = new Vector2(1000, 300), deltaPosition = new Vector2(40, 0) } };
        // The touches are set directly because Run's touch command can set only one finger.
        Engine.Frame();
        Assert.Equal(40, camera.localEulerAngles.y, 3);
    }

    [Fact]
    public void RoundTimeRunningOutShowsTimesUp()
    {
        // The stale true value shows that StopWatch.Start clears the flag for the new round.
        StopWatch.timesUp = true;
        Host.Start("GameScene");
        // A one-second round: 0.9 s of waiting leaves it running, and 0.2 s more ends it.
        Find<StopWatch>().roundTime = 1;
        Host.Run("wait 0.9");
        Assert.False(StopWatch.timesUp);
        Assert.DoesNotContain(GUI.drawn, d => d.StartsWith("Box bgLayerStyle"));
        Host.Run("wait 0.2");
        Assert.True(StopWatch.timesUp);
        Assert.Contains("Label timerstyle Times Up at 465,291 size 375x47", GUI.drawn);
    }
}
