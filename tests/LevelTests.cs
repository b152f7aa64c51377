/*
 * Tests the game scripts on the level from Level.Build, driving frames, keys and the mouse through
 * Engine. Each test gets a fresh level and captures the console into trace, where Debug.Log and
 * the played cues land, so sound and log checks are substring searches. Spawned, ClickAt and Count
 * let the tests observe spawns, shots and clones. AssertHeadsFor checks straight-line motion
 * toward a target.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the start's level and keeps what the stand-in prints (Debug.Log and the cues played).
/// </summary>
public abstract class LevelTest : System.IDisposable
{
    /// <summary>
    /// The level is built before the constructor body runs. Engine and GM keep static state, which
    /// is why the assembly turns off parallel tests.
    /// </summary>
    protected readonly Level level = Level.Build();
    protected readonly StringWriter trace = new StringWriter();
    readonly TextWriter console = System.Console.Out;

    protected LevelTest()
    {
        System.Console.SetOut(trace);
        // Engine.Reset does not clear this static flag, so an earlier test could leave it set.
        GM.turnOnRapid = false;
        // One frame runs every behaviour's Start before the test body.
        Engine.Frame();
    }

    public void Dispose()
    {
        System.Console.SetOut(console);
    }

    /// <summary>
    /// Runs the frames and returns the scripts that appeared meanwhile.
    /// </summary>
    protected static List<MonoBehaviour> Spawned(float seconds)
    {
        // Frames are counted as seconds divided by 1/60. Scripts are collected after every frame,
        // so one created and destroyed inside the window still counts.
        var before = Object.FindObjectsOfType<MonoBehaviour>().ToHashSet();
        var seen = new HashSet<MonoBehaviour>();
        for (int i = 0; i < seconds / Engine.frame; i++)
        {
            Engine.Frame();
            seen.UnionWith(Object.FindObjectsOfType<MonoBehaviour>());
        }
        return seen.Except(before).ToList();
    }

    protected void ClickAt(Vector3 world)
    {
        // The world point goes through the camera, so GM's conversion back lands on the same spot.
        // The press counts as a button-down for just this one frame.
        Engine.MoveMouse(level.camera.WorldToScreenPoint(world));
        Engine.Press(KeyCode.Mouse0);
        Engine.Frame();
        Engine.Release(KeyCode.Mouse0);
    }

    /// <summary>
    /// Prefabs are out of the scene, so a name such as "explosion(Clone)" counts only the copies.
    /// </summary>
    protected static int Count(string name) => Engine.scene.Count(g => g.name == name);

    /// <summary>
    /// Moving along the straight line from start to target, as a Lerp does.
    /// </summary>
    protected static void AssertHeadsFor(Vector2 start, Vector2 now, Vector2 target)
    {
        Assert.True(Vector2.Distance(start, now) > 0.01f);
        // Now lies on the segment only if the two legs add up to the whole: with start (0,0),
        // target (4,0) and now (1,0), 4 = 1 + 3.
        Assert.Equal(Vector2.Distance(start, target), Vector2.Distance(start, now) + Vector2.Distance(now, target), 3);
    }
}

public class FightTests : LevelTest
{
    [Fact]
    public void PhasesSpawnTheirEnemiesAndPlayTheirCues()
    {
        Engine.Run(2.1f);
        Assert.Contains("audio: com1", trace.ToString());

        // The intro phase spawns only the enemyControl1 kind, and the begin phase only
        // enemyControl.
        level.gm.introFight = true;
        List<MonoBehaviour> intro = Spawned(6f);
        Assert.NotEmpty(intro.OfType<enemyControl1>());
        Assert.Empty(intro.OfType<enemyControl>());

        level.gm.beginFight = true;
        List<MonoBehaviour> begin = Spawned(6f);
        Assert.NotEmpty(begin.OfType<enemyControl>());
        Assert.Empty(begin.OfType<enemyControl1>());
        Assert.Contains("audio: com2", trace.ToString());

        // fasterFight gets a single frame, then the boss phase, whose first 7.9 s bring drones but
        // no enemyControl.
        level.gm.fasterFight = true;
        Engine.Frame();
        level.gm.bossFight = true;
        List<MonoBehaviour> boss = Spawned(7.9f);
        Assert.NotEmpty(boss.OfType<droneScript>());
        Assert.Empty(boss.OfType<enemyControl>());
        Assert.Contains("audio: com3", trace.ToString());

        List<MonoBehaviour> notch = Spawned(5f);
        Assert.NotEmpty(notch.OfType<enemyControl>());
        Assert.NotEmpty(notch.OfType<droneScript>());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EnemiesFlyAtGodzillaAndBlowUp(bool intro)
    {
        level.gm.introFight = intro;
        level.gm.beginFight = !intro;
        // Only enemies still in the scene are kept, and the test needs at least two of them.
        List<Component> enemies = Spawned(12f).Where(b => (b is enemyControl || b is enemyControl1) && Engine.scene.Contains(b.gameObject)).Cast<Component>().ToList();
        Assert.Contains("audio: aliennoise", trace.ToString());
        Assert.All(enemies, e => Assert.Equal(intro, e is enemyControl1));

        Vector2 start = enemies[0].transform.position;
        Engine.Run(1f);
        AssertHeadsFor(start, enemies[0].transform.position, level.godzilla.transform.position);

        int explosions = Count("explosion(Clone)");
        ClickAt(enemies[0].transform.position);
        Engine.Run(0.2f);
        Assert.DoesNotContain(enemies[0].gameObject, Engine.scene);
        Assert.Contains("audio: alienexplode", trace.ToString());
        Assert.Equal(explosions + 1, Count("explosion(Clone)"));

        // 1.9 above godzilla is within 1.5 + 0.5, so the next physics step sends the trigger.
        enemies[1].transform.position = level.godzilla.transform.position + new Vector3(0f, 1.9f);
        Engine.Run(0.1f);
        Assert.DoesNotContain(enemies[1].gameObject, Engine.scene);
        Assert.Contains("audio: gzscream", trace.ToString());
    }

    [Fact]
    public void DronesFlyToWhereDroneTargetStoodAndBreakUp()
    {
        level.gm.bossFight = true;
        droneScript drone = Spawned(7.5f).OfType<droneScript>().First();
        Vector2 target = level.droneTarget.transform.position;
        // The marker moves after the spawn, yet the drone must keep heading for the old spot, so
        // it reads its target when it appears.
        level.droneTarget.transform.position = new Vector3(6f, -4f);
        Vector2 start = drone.transform.position;
        Engine.Run(1f);
        AssertHeadsFor(start, drone.transform.position, target);

        ClickAt(drone.transform.position);
        Engine.Run(0.2f);
        // The shot swaps the model for its parts but keeps the drone object itself.
        Assert.True(drone.drPart.activeSelf && drone.drGoo.activeSelf && drone.drGooTrigger.activeSelf);
        Assert.DoesNotContain(drone.drWhole, Engine.scene);
        Assert.Contains(drone.gameObject, Engine.scene);
    }

    [Fact]
    public void BossBobsThenDriftsToDeathPath()
    {
        float startY = level.boss.transform.position.y;
        var heights = new List<float>();
        for (int i = 0; i < 7f / Engine.frame; i++)
        {
            Engine.Frame();
            heights.Add(level.boss.transform.position.y);
        }
        // Seven seconds cover the full swing, so max and min must reach ±floatStrength to two
        // decimals.
        Assert.Equal(startY + level.boss.floatStrength, heights.Max(), 2);
        Assert.Equal(startY - level.boss.floatStrength, heights.Min(), 2);

        level.boss.isDead = true;
        Vector2 start = level.boss.transform.position;
        Engine.Run(1f);
        AssertHeadsFor(start, level.boss.transform.position, level.boss.deathPath.position);
    }
}

public class WeaponTests : LevelTest
{
    [Fact]
    public void ClickFiresAtTheCameraPointThenReloads()
    {
        level.gm.mouseOffsetX = 0.5f;
        level.gm.mouseOffsetY = -0.25f;
        // The camera is 800×600 with half-height 5, so one pixel is 1/60 unit: (460, 330) maps to
        // world (1.0, 0.5), and the blast is expected at (1.5, 0.25).
        var screen = new Vector3(460f, 330f);
        Engine.MoveMouse(screen);
        Engine.Press(KeyCode.Mouse0);
        Engine.Frame();
        Engine.Release(KeyCode.Mouse0);

        Vector3 world = level.camera.ScreenToWorldPoint(screen);
        Vector3 blast = Engine.scene.Single(g => g.name == "particleExplode01(Clone)").transform.position;
        Assert.Equal(world.x + 0.5f, blast.x, 4);
        Assert.Equal(world.y - 0.25f, blast.y, 4);
        Vector2 missile = Engine.scene.Single(g => g.name == "missle(Clone)").transform.position;
        Assert.Equal(0f, Vector2.Distance(missile, level.gm.missleLauncherLoc.position), 4);
        Assert.Contains("audio: cannon", trace.ToString());

        // Reload is 0.5 s: a click 0.3 s after the first adds no missile, and one 0.6 s after
        // does.
        Engine.Run(0.3f);
        ClickAt(world);
        Assert.Equal(1, Count("missle(Clone)"));
        Engine.Run(0.3f);
        ClickAt(world);
        Assert.Equal(2, Count("missle(Clone)"));
    }

    [Fact]
    public void BlastColliderGrowsToSixTenths()
    {
        ClickAt(new Vector3(2f, 2f));
        Engine.Frame();
        CircleCollider2D blast = Object.FindObjectOfType<colliderGrow>().GetComponent<CircleCollider2D>();
        // The collider starts near zero even though the prefab was built with 0.6.
        Assert.InRange(blast.radius, 0f, 0.02f);
        Engine.Run(3f);
        Assert.InRange(blast.radius, 0.6f, 0.61f);
    }

    [Fact]
    public void ShotCrateTurnsOnRapidFire()
    {
        // Setting winCrate to winNum has a crate in the scene after the next frame.
        level.gm.winCrate = level.gm.winNum;
        Engine.Frame();
        crateScript crate = Object.FindObjectOfType<crateScript>();
        Vector2 start = crate.transform.position;
        Engine.Run(1f);
        AssertHeadsFor(start, crate.transform.position, level.gm.crateDeliveryTargetMarker.position);

        // The request waits for the click's reload.
        ClickAt(crate.transform.position);
        // 0.6 s outlasts the 0.5 s reload.
        Engine.Run(0.6f);
        Assert.True(GM.rapidFire);
        Assert.DoesNotContain(crate.gameObject, Engine.scene);
    }

    [Fact]
    public void RapidFireFadesTheOverlayAndFiresWhileHeld()
    {
        GM.turnOnRapid = true;
        Engine.Frame();
        Engine.Press(KeyCode.Space);
        var alphas = new List<float>();
        for (int i = 0; i < 15f / Engine.frame && GM.rapidFire; i++)
        {
            if (i == 120)
            {
                // Two seconds of held Space should give 5 to 7 missiles, about one every 0.3 to
                // 0.4 s.
                Assert.InRange(Count("missle(Clone)"), 5, 7);
                Engine.Release(KeyCode.Space);
            }
            Engine.Frame();
            alphas.Add(level.gm.redOverlaySR.material.color.a);
        }

        Assert.Equal(level.gm.maxAlpha, alphas.Max(), 4);
        // The overlay peaks at maxAlpha 0.6 to 0.8 s in. Rapid fire lasts 10 to 12 s and ends back
        // at startAlpha.
        Assert.InRange(alphas.IndexOf(alphas.Max()) * Engine.frame, 0.6f, 0.8f);
        Assert.InRange(alphas.Count * Engine.frame, 10f, 12f);
        Assert.Equal(level.gm.startAlpha, alphas.Last());
        Assert.False(GM.rapidFire);
        Assert.Contains("audio: norapid", trace.ToString());
    }
}

public class SoundTests : LevelTest
{
    [Fact]
    public void AudioManagerPlaysOnlyTheNamedCue()
    {
        AudioManager audio = Object.FindObjectOfType<AudioManager>();
        audio.Play("gzscream");
        Assert.Contains("audio: gzscream", trace.ToString());
        trace.GetStringBuilder().Clear();
        audio.Play("roar");
        // An unknown name prints only a warning, never an "audio:" line.
        Assert.DoesNotContain("audio:", trace.ToString());
    }

    [Fact]
    public void MuteTogglesFlipTheirSource()
    {
        // Build muted this source, but it is unmuted after the constructor's frame and stays so
        // after another.
        Assert.False(level.music.GetComponent<AudioSource>().mute);
        Engine.Frame();
        Assert.False(level.music.GetComponent<AudioSource>().mute);

        ToggleMute2 toggle = level.sound.GetComponent<ToggleMute2>();
        toggle.ToggleMuteOn2();
        Assert.True(level.sound.GetComponent<AudioSource>().mute);
        toggle.ToggleMuteOn2();
        Assert.False(level.sound.GetComponent<AudioSource>().mute);
    }
}
