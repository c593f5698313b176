using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the example joins it: its scenes and prefabs, sound made here as the microphone.
public abstract class GameTest
{
    protected static gControl game => Example.game;
    protected static GameObject bubble => game.lvlSetUp.theBubble;

    protected GameTest()
    {
        Engine.Reset();
        Example.Setup();
    }

    // Loads scene 0 with the prefs set so far; the microphone hears the sound from now.
    protected static void Launch(float[] sound)
    {
        Engine.HearMic(sound, Rate);
        Engine.LoadScene(0);
    }

    // Launches with an idol saved and taps play once the 6 s noise check is done.
    protected static void Play(float[] sound)
    {
        PlayerPrefs.SetInt(myComm.idolPick, 1);
        Launch(sound);
        Wait(6.1f);
        Tap("GameControl", "onFighting");
        Assert.Equal(gControl.GSTATE.Playing, game.stateOfGame);
    }

    protected const int Rate = 8000;

    // Parts of (seconds, level): samples of that size in alternating sign, so the game hears
    // level * 100 as its volume.
    protected static float[] Sound(params (float seconds, float level)[] parts)
    {
        var samples = new System.Collections.Generic.List<float>();
        foreach (var part in parts)
        {
            for (int i = 0; i < part.seconds * Rate; i++) samples.Add(i % 2 == 0 ? part.level : -part.level);
        }
        return samples.ToArray();
    }

    protected static void Wait(float seconds) => Engine.Run(seconds);

    // A UI button as the example taps it: the message, then a frame.
    protected static void Tap(string objectName, string method, object value = null)
    {
        GameObject.Find(objectName).SendMessage(method, value);
        Engine.Frame();
    }

    protected static void Escape()
    {
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
    }

    protected static string Printed(Action run)
    {
        TextWriter was = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(was);
        }
        return output.ToString();
    }

    protected static float Alpha(GameObject panel) => panel.GetComponent<CanvasGroup>().alpha;

    protected static Vector2 Panel(GameObject panel) => panel.GetComponent<RectTransform>().anchoredPosition;
}
