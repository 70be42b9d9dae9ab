using System;
using System.Linq;
using UnityEngine;

// Drives the scenes that the example builds, as the example program does: input, clicks, frames.
static class Game
{
    static Game() => Scenes.Register();

    public static void Load(int buildIndex)
    {
        UnityEngine.Random.InitState(1);
        Engine.quit = false;
        Engine.mouse = Vector3.zero;
        Engine.Load(buildIndex);
        Run(1);
    }

    public static void Run(int frames, params KeyCode[] keys)
    {
        Engine.Hold(keys);
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    public static void Wait(float seconds) => Run((int)Math.Round(seconds * 50));

    // Runs frames until the condition holds; false when it doesn't within the time given.
    public static bool Until(Func<bool> condition, float seconds, params KeyCode[] keys)
    {
        Engine.Hold(keys);
        for (int i = 0; i < seconds * 50; i++)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    public static void Click(string button)
    {
        foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy).ToArray()) go.SendMessage(button);
        Run(1);
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static int Count(string name) => Engine.objects.Count(o => o.name == name);

    // Puts the mother beside the object and clicks the right mouse button once the two touch; the
    // next physics step sees the click.
    public static void RightClickBeside(GameObject target, Vector3 offset)
    {
        Find("Mom").transform.position = target.transform.position + offset;
        Run(1);
        Run(1, KeyCode.Mouse1);
        Run(1);
    }
}
