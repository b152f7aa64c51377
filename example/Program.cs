using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the level, then plays the timeline that sets GM's phase flags and a player who
/// about once a second aims at the target nearest to godzilla and clicks, holding the button while
/// rapid fire is on. It runs 100 s of game time and closes with a count.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Level level = Level.Build();
        var alive = new Dictionary<Component, Vector3>();
        var spawned = new Dictionary<string, int> { ["enemies"] = 0, ["drones"] = 0, ["crates"] = 0 };
        var gone = new Dictionary<string, int>(spawned);
        var blasts = new HashSet<colliderGrow>();
        bool rapidCameOn = false;

        for (int frame = 1; frame <= 6000; frame++)
        {
            level.gm.introFight |= frame == 180;
            level.gm.beginFight |= frame == 1200;
            level.gm.fasterFight |= frame == 2400;
            level.gm.bossFight |= frame == 3600;
            level.boss.isDead |= frame == 5700;

            Component target = Targets(false).OrderBy(c => Vector2.Distance(c.transform.position, level.godzilla.transform.position)).FirstOrDefault();
            if (frame % 60 == 0 && target != null)
            {
                Debug.Log("player aims at " + target.name + " " + target.transform.position);
                Engine.MoveMouse(level.camera.WorldToScreenPoint(target.transform.position));
                if (!Input.GetMouseButton(0))
                {
                    Engine.Press(KeyCode.Mouse0);
                }
            }

            Engine.Frame();
            rapidCameOn |= GM.rapidFire;
            if (!GM.rapidFire)
            {
                Engine.Release(KeyCode.Mouse0);
            }

            // A blast is a particle effect, which ends on its own when it has played.
            foreach (colliderGrow blast in Object.FindObjectsOfType<colliderGrow>().Where(blasts.Add))
            {
                Object.Destroy(blast.gameObject, 1.5f);
            }
            foreach (Component c in Targets(true))
            {
                spawned[Kind(c)] += alive.ContainsKey(c) ? 0 : 1;
                alive[c] = c.transform.position;
            }
            foreach (Component c in alive.Keys.Where(c => !Engine.scene.Contains(c.gameObject)).ToList())
            {
                Debug.Log(c.name + " gone at " + alive[c]);
                gone[Kind(c)]++;
                alive.Remove(c);
            }
        }

        Debug.Log($"enemies: {spawned["enemies"]} spawned, {gone["enemies"]} destroyed; drones: {spawned["drones"]} spawned, {gone["drones"]} removed; "
            + $"crates: {spawned["crates"]} spawned, {gone["crates"]} shot; shots: {blasts.Count}; rapid fire came on: {rapidCameOn}");
    }

    /// <summary>
    /// The enemies, crates and drones in the scene; with all false, only drones whose model is whole.
    /// </summary>
    static IEnumerable<Component> Targets(bool all)
    {
        return Object.FindObjectsOfType<enemyControl>().Cast<Component>()
            .Concat(Object.FindObjectsOfType<enemyControl1>())
            .Concat(Object.FindObjectsOfType<crateScript>())
            .Concat(Object.FindObjectsOfType<droneScript>().Where(d => all || Engine.scene.Contains(d.drWhole)));
    }

    static string Kind(Component c)
    {
        return c is droneScript ? "drones" : c is crateScript ? "crates" : "enemies";
    }
}
