/*
 * Gives each test a reset engine and reset GameManager and MovePlayer statics, since that state is
 * shared, plus helpers to load a scene, tap a control and read components and labels by object
 * name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Each test starts from a fresh engine, first-launch preferences and the start's scenes.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        Scenes.Register();
        GameManager.curCar = 0;
        GameManager.analogOn = false;
        GameManager.adTime = 50;
        GameManager.rewTime = 20;
        MovePlayer.speed = 100;
    }

    protected static void Load(int buildIndex)
    {
        // LoadScene only records the index; the first frame ends by building the scene and the
        // second runs it.
        SceneManager.LoadScene(buildIndex);
        Engine.Frame();
        Engine.Frame();
    }

    protected static void Tap(string control)
    {
        Assert.Null(Scenes.Tap(control));
        Engine.Frame();
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Label(string name) =>
        Find<Text>(name)?.text ?? Find<TextMeshProUGUI>(name).text;
}
