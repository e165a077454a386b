/*
 * Base class for the scene tests: its constructor resets the saved and static game state, and its
 * helpers load scenes, pass text commands to Program.Command, and read objects, texts and fill
 * amounts.
 */
using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each test starts from a fresh install: no PlayerPrefs, the static game state as at launch, and
/// the scene loaded and played through the start's own commands.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        // Output is redirected first, so every ads and open message from the run lands in output
        // for the asserts.
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        GameConstantLocal.LevelId = 3;
        GameConstantLocal.gameMode = null;
        GameConstantLocal.timer = 0;
        GameConstantLocal.timesup = GameConstantLocal.LevelCleared = GameConstantLocal.isEnd = false;
        GameConstantLocal.passengerSatisfactionCheck = false;
        GameConstantLocal.passengersSatisfactionInt = 0;
        AdsManagerKG.rewardedVideoCallBackReturned = AdsManagerKG.rewardedVideoCompleted = false;
        Billing.paid = false;
    }

    protected static void Load(string scene)
    {
        Xunit.Assert.True(Scenes.Load(scene));
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Command(command, output);
    }

    protected static GameObject Obj(string name)
    {
        // Returns the first live object with that name; First throws when none matches, which
        // fails the test.
        return Engine.objects.First(o => o.name == name);
    }

    protected static string Text(string name)
    {
        return Obj(name).GetComponent<Text>().text;
    }

    protected static float Fill(GameObject obj)
    {
        return obj.GetComponent<Image>().fillAmount;
    }

    protected static string Scene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }
}
