using System.Linq;
using UnityEngine;

/// <summary>
/// Builds what the scene would hold, with the engine stand-in: the camera, GM and every object and
/// prefab that its public fields point at, the enemies' target "godzilla", the boss, the sound cues
/// and the two mute toggles.
/// </summary>
public class Level
{
    /// <summary>
    /// Make turns each name into an object with an AudioSource. AudioManager.Play finds a cue by
    /// that object name, so a cue missing from this list only logs a warning.
    /// </summary>
    public static readonly string[] cues = { "cannon", "com1", "com2", "com3", "norapid", "aliennoise", "alienexplode", "gzscream" };

    public Camera camera;
    public GM gm;
    public bossScript boss;
    public GameObject godzilla, droneTarget, music, sound;

    public static Level Build()
    {
        // This must come before the first Make, because every new GameObject adds itself to the
        // scene that Reset empties; seed 1 gives each Build the same random sequence.
        Engine.Reset(1);
        var level = new Level();
        level.camera = Make("Main Camera", 0f, 0f).AddComponent<Camera>();
        // Radius 1.5 against an enemy's 0.5 means an enemy 2 units or closer to godzilla's centre
        // counts as touching it.
        level.godzilla = Make("godzilla", 0f, -4f, 1.5f);
        level.droneTarget = Make("droneTarget", -5f, -3f, 1f);

        level.boss = Make("boss", 0f, 3.5f).AddComponent<bossScript>();
        // With 0.5, the tests expect the boss to bob between 3.0 and 4.0 from its start at y 3.5.
        level.boss.floatStrength = 0.5f;
        level.boss.deathPath = Make("deathPath", 0f, 12f).transform;

        Make("AudioManager", 0f, 0f).AddComponent<AudioManager>().sounds = cues.Select(c => Make(c, 0f, 0f).AddComponent<AudioSource>()).ToArray();
        level.music = Make("music", 0f, 0f);
        // This source starts muted here, but the tests expect it unmuted once the first frame has
        // run.
        level.music.AddComponent<AudioSource>().mute = true;
        level.music.AddComponent<ToggleMute>();
        level.sound = Make("sound", 0f, 0f);
        level.sound.AddComponent<AudioSource>();
        level.sound.AddComponent<ToggleMute2>();

        // Radius 0 means Make adds no collider, so an explosion never triggers anything.
        Transform explosion = Prefab("explosion", 0f).transform;
        GameObject drone = Make("drone", 0f, 0f, 0.5f);
        droneScript ds = drone.AddComponent<droneScript>();
        ds.explodeObj = explosion;
        ds.drWhole = Make("drWhole", 0f, 0f);
        ds.drPart = Make("drPart", 0f, 0f);
        ds.drGoo = Make("drGoo", 0f, 0f);
        ds.drGooTrigger = Make("drGooTrigger", 0f, 0f);
        foreach (GameObject part in new[] { ds.drWhole, ds.drPart, ds.drGoo, ds.drGooTrigger })
        {
            // The parts are parented before Engine.Prefab, which removes the whole tree; parts
            // left unparented would stay live in the scene.
            part.transform.parent = drone.transform;
            // Only the whole model starts active; the others wait until the drone is shot.
            part.SetActive(part == ds.drWhole);
        }
        Engine.Prefab(drone);

        GameObject enemy = Prefab("alien", 0.5f), enemy2 = Prefab("alien2", 0.5f), crate = Prefab("crate", 0.5f), blast = Prefab("particleExplode01", 0.6f);
        enemy.AddComponent<enemyControl>().explodeObj = explosion;
        enemy2.AddComponent<enemyControl1>().explodeObj = explosion;
        // At 0.1 with 0.02 s physics steps, each step moves the crate 0.002 of its remaining
        // distance.
        crate.AddComponent<crateScript>().speed = 0.1f;
        blast.AddComponent<colliderGrow>();

        GameObject overlay = Make("redOverlay", 0f, 0f);
        GM gm = level.gm = Make("GM", 0f, 0f).AddComponent<GM>();
        gm.redOverlay = overlay;
        gm.redOverlaySR = overlay.AddComponent<SpriteRenderer>();
        gm.defaultTexture = new Texture2D();
        gm.fireMissile = KeyCode.Space;
        gm.reloadSpeed = 0.5f;
        gm.spawnCenter = Make("spawnCenter", -4f, 3f).transform;
        gm.spawnCenter2 = Make("spawnCenter2", 0f, 3f).transform;
        gm.spawnCenter3 = Make("spawnCenter3", 4f, 3f).transform;
        gm.droneSpawnSpot = Make("droneSpawnSpot", 5f, 2f).transform;
        gm.enemyPath = level.godzilla.transform;
        gm.missleLauncherLoc = Make("missleLauncher", -6f, -4f).transform;
        gm.crateDeliveryTargetMarker = Make("crateDeliveryTarget", 5f, -3f).transform;
        gm.droneTargetMarker = level.droneTarget.transform;
        gm.enemyObj = enemy.transform;
        gm.enemyObj2 = enemy2.transform;
        gm.droneObj = drone.transform;
        gm.crateObj = crate.transform;
        gm.missleObj = Prefab("missle", 0f).transform;
        // The blast prefab is what a shot spawns, and crateScript recognises its copies by the
        // name "particleExplode01(Clone)".
        gm.lockOnTarget = blast.transform;
        return level;
    }

    /// <summary>
    /// A radius of 0 or less gives an object with no collider, placed at z 0.
    /// </summary>
    static GameObject Make(string name, float x, float y, float radius = 0f)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        if (radius > 0f)
        {
            go.AddComponent<CircleCollider2D>().radius = radius;
        }
        return go;
    }

    /// <summary>
    /// Once out of the scene, the template gets no Start or Update and FindObjectsOfType never
    /// returns it.
    /// </summary>
    static GameObject Prefab(string name, float radius)
    {
        GameObject go = Make(name, 0f, 0f, radius);
        Engine.Prefab(go);
        return go;
    }
}
