using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine is global, as in Unity.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh BC1, built by the example's level builder, with PlayerPrefs cleared
/// when the old scene is gone, signed out, and the printed output captured.
/// </summary>
public abstract class LevelTest
{
    static bool clearPrefs;
    protected readonly StringWriter output = new StringWriter();

    static LevelTest()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (clearPrefs)
            {
                PlayerPrefs.DeleteAll();
            }
            clearPrefs = false;
        };
    }

    protected LevelTest()
    {
        Console.SetOut(output);
        PlayGamesPlatform.signInFails = false;
        PlayGamesPlatform.Instance.SignOut();
        clearPrefs = true;
        Level.Open("BC1");
    }

    protected static void Frames(float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            Engine.RunFrame();
        }
    }

    protected static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static Vector3 Position(string name)
    {
        return GameObject.Find(name).transform.position;
    }

    protected static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    protected static string Sprite(string name)
    {
        return Get<Image>(name).sprite.name;
    }

    protected static void Click(string name)
    {
        Button button = Get<Button>(name);
        Assert.True(button.interactable, name + " is not interactable");
        button.onClick.Invoke();
        Engine.RunFrame();
    }

    // Presses at the first point, moves through the others a frame each, and releases.
    protected static void Stroke(params float[] points)
    {
        Input.Press(points[0], points[1]);
        Engine.RunFrame();
        for (int i = 2; i < points.Length; i += 2)
        {
            Input.Move(points[i], points[i + 1]);
            Engine.RunFrame();
        }
        Input.Release();
        Engine.RunFrame();
    }

    // A bent stroke across the free middle of the plane.
    protected static void DrawLine()
    {
        Stroke(250, 350, 300, 300, 350, 255, 400, 300, 450, 350);
    }
}
