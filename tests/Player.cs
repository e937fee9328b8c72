/*
 * Plays as a person would, through the start's own commands: opens a scene with Random seeded,
 * waits, touches, clicks, and swings round sling points by watching the car.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Player
{
    public static readonly List<string> log = new List<string>();

    static Player()
    {
        Application.logMessageReceived += (text, stack, type) => log.Add(type + ": " + text);
    }

    public static void Open(string scene, int seed = 7)
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(seed);
        log.Clear();
        Scenes.Open(scene);
    }

    public static string Do(string line) { return Driver.Do(line); }

    public static bool WaitUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds; t += Frames.step)
        {
            if (done()) { return true; }
            Frames.Step();
        }
        return done();
    }

    public static Transform car { get { return Car.instance.transform; } }

    // The sling point beside the car: in reach, and no longer ahead of it.
    static Transform SlingBeside()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(BoxCollider2D)).Cast<BoxCollider2D>()
            .Where(c => c.CompareTag("SlingPoint") && c.transform != lastSling && Vector2.Distance(c.transform.position, car.position) < 3f
                && Vector2.Angle(car.up, c.transform.position - car.position) >= 88f)
            .Select(c => c.transform).FirstOrDefault();
    }

    static Transform lastSling;

    static float Turned(float from)
    {
        return Mathf.Abs(((car.eulerAngles.z - from) % 360 + 540) % 360 - 180);
    }

    // Holds the touch beside the next sling point until the car has turned a right angle.
    public static bool Swing(float seconds = 20)
    {
        if (!WaitUntil(() => SlingBeside() != null || GameplayController.instance.state != states.PLAY, seconds)
            || GameplayController.instance.state != states.PLAY) { return false; }
        lastSling = SlingBeside();
        float from = car.eulerAngles.z;
        Do("down");
        bool turned = WaitUntil(() => Turned(from) >= 88, 3);
        Do("up");
        return turned;
    }

    // Drives on without touching until the car hits a wall.
    public static void Crash()
    {
        WaitUntil(() => GameplayController.instance.state == states.DEATH, 30);
        Frames.Step();
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }

    public static bool Logged(string text) { return log.Any(l => l.Contains(text)); }
}
