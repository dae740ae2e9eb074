// The host's part for the start: builds the Home scene as Unity would load it, plays its intro,
// taps Start and runs until ClassRoom is the active scene.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelvoNix;

static class Program
{
    /// <summary>
    /// Set by BuildHome when the Home scene loads and clicked later by Main, so Home must have
    /// loaded before the click.
    /// </summary>
    static Button start;

    static void Main()
    {
        // Subscribed before LoadScene so that the Home load reaches this handler; loads of other
        // scenes are only logged.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("scene loaded: " + scene.name);
            if (scene.name == "Home") BuildHome();
        };
        SceneManager.LoadScene("Home");
        EngineHost.Step();
        Run(3f);
        Console.WriteLine("tap Start");
        EngineHost.Click(start);
        // Runs at most 600 frames of 1/60 s, which is 10 simulated seconds, and stops sooner once
        // ClassRoom is the active scene.
        for (int i = 0; i < 600 && SceneManager.GetActiveScene().name != "ClassRoom"; i++) Run(1f / 60f);
    }

    /// <summary>
    /// Counts the EngineHost.Played entries already printed, so each Run prints only the clips
    /// played since the previous Run, in order.
    /// </summary>
    static int printed;

    static void Run(float seconds)
    {
        EngineHost.Run(seconds);
        for (; printed < EngineHost.Played.Count; printed++) Console.WriteLine("clip played: " + EngineHost.Played[printed]);
    }

    static AudioClip Clip(string name, float seconds)
    {
        // Builds a mono clip at 44100 Hz with seconds × 44100 samples, so its length comes back as
        // the given seconds; for example, 2.5 s gives 110250 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static void BuildHome()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        GameObject root = new GameObject("Home");
        // Kept inactive while it is assembled, so the components added below do not wake until
        // every field of Home is set; the final SetActive(true) wakes them all together.
        root.SetActive(false);
        Home home = root.AddComponent<Home>();

        GameObject mask = new GameObject("mask");
        mask.transform.SetParent(root.transform);
        mask.AddComponent<Image>();
        Animator maskAnimator = mask.AddComponent<Animator>();
        maskAnimator.enabled = false;
        EngineHost.SetStateLength(maskAnimator, 3f);
        home.mask = mask;

        GameObject button = new GameObject("Button_Start");
        button.transform.SetParent(root.transform);
        button.AddComponent<Image>();
        start = button.AddComponent<Button>();
        home.Button_Start = start;

        string[] places = { "Desserthouse", "AnimalHouse", "ClassRoom", "PlayGround", "BasketBall", "DiningRoom", "Farm" };
        home.ButtonAnimas = new Animator[places.Length];
        // Adds one disabled Animator for each place, stored in ButtonAnimas in the same order as
        // the places array.
        for (int i = 0; i < places.Length; i++)
        {
            GameObject place = new GameObject("Button_" + places[i]);
            place.transform.SetParent(root.transform);
            place.AddComponent<Button>();
            home.ButtonAnimas[i] = place.AddComponent<Animator>();
            home.ButtonAnimas[i].enabled = false;
        }

        home.BGM = Clip("BGM", 60f);
        home.clickaudio = Clip("click", 0.2f);
        home.title42 = Clip("title42", 2.5f);
        root.SetActive(true);
    }
}
