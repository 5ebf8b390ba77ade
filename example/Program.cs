// Plays the Unity engine's part: builds each scene's objects in code, as the scene files would,
// and drives frames, input and trigger messages.
using System;
using MCH_Global;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Scenes;
using Signal = GameControllerScript.MorseSignals;

// PickLevel builds the title, opens the level list with a key, clicks row 1 and then Next. That
// leaves the options panel shown, so the Click on OptionsNext below can act.
TitleControllerScript title = PickLevel(1);
// Each slider assignment fires onValueChanged, which BuildTitle wired to the title's handlers. The
// test of OptionsNext shows the chosen values reach GameManager once OptionsNext is clicked.
title.SpeedSlider.value = 3;
title.ChaosSlider.value = 2;
Click(title.OptionsNext);
GameManager manager = GameManager.Instance;
Debug.Log($"level {manager.SelectedLevel.Name}, speed {manager.SelectedSpeed}, chaos {manager.SelectedChaos}, scene {SceneManager.GetActiveScene().name}");

// SceneManager only records the scene name, so the game part runs just when OptionsNext picked
// "Game", and BuildGame then makes that scene's objects by hand.
if (SceneManager.GetActiveScene().name == "Game")
{
    var (game, ring, dot, _) = BuildGame();
    // Child 0 of a block is its "Dot" renderer, which MakeBlock also gave a Collider.
    Collider dotCollider = dot.transform.GetChild(0).GetComponent<Collider>();
    // SendMessage hands the dot's collider to the named method of every component on the ring
    // object.
    Action<string> send = message => ring.gameObject.SendMessage(message, dotCollider);
    // Order matters. The tests score a Stay only after the ring was switched off and back on, and
    // here it is switched on between Enter and Stay.
    ring.SetColliderEnabled(false);
    send("OnTriggerEnter");
    ring.SetColliderEnabled(true);
    send("OnTriggerStay");
    // Reading material gives this renderer its own copy of the shared asset on first use, so the
    // glow read here stays on this one child. The tests expect white after a hit.
    Color glow = dotCollider.GetComponent<Renderer>().material.GetColor("_EmissionColor");
    Debug.Log($"boop: score {game.Score}, emission {glow.r} {glow.g} {glow.b}");
    send("OnTriggerExit");
    // One Update on the ring after it leaves the block.
    Frame(ring.gameObject);
    // The end trigger as the argument logs the score and loads "Title", so the next line prints
    // that name.
    ring.gameObject.SendMessage("OnTriggerEnter", game.GameEndTrigger);
    Debug.Log("scene " + SceneManager.GetActiveScene().name);
}

ExampleWheelController wheel = BuildWheel();
// Input.keys is static and is not cleared here, so UpArrow stays held for every frame of the loop.
Input.keys.Add(KeyCode.UpArrow);
// The tests expect a motion amount of about 0.1 after 5 frames and the clamp of 0.25 by frame 15.
for (int frame = 1; frame <= 15; frame++)
{
    Frame(wheel.gameObject);
    // PropertyToID gives the same id for the same name each time, so this reads the float the
    // controller stored.
    Debug.Log($"wheel frame {frame}: motion {wheel.motionVectorRenderer.material.GetFloat(Shader.PropertyToID("_MotionAmount"))}");
}

var factory = new MaterialFactory();
Material material = factory.Get("Hidden/Internal-Colored");
// The second Get with the same shader name returns the cached material, so the comparison prints
// True.
Debug.Log($"{material.name}, cached: {factory.Get("Hidden/Internal-Colored") == material}");
// A shader name that Shader.Find does not know makes Get throw ArgumentException.
try { factory.Get("Hidden/Missing"); }
catch (ArgumentException e) { Debug.Log(e.Message); }
factory.Dispose();
// Dispose destroys the cached material, and a destroyed Object compares equal to null.
Debug.Log($"disposed, material destroyed: {material == null}");

public static class Scenes
{
    public static T Make<T>(string name, Transform parent = null) where T : Component, new()
    {
        // A new GameObject already carries a Transform. A RectTransform added here takes that
        // Transform's place.
        T component = new GameObject(name).AddComponent<T>();
        // A null parent leaves the object at the root.
        component.transform.SetParent(parent);
        return component;
    }

    public static void Frame(GameObject gameObject, bool anyKeyDown = false)
    {
        // The key press lasts for this one Update only. It is reset afterwards, so later frames
        // see no key.
        Input.anyKeyDown = anyKeyDown;
        // Update is called on every component of the object that has one, private methods
        // included.
        gameObject.SendMessage("Update");
        Input.anyKeyDown = false;
    }

    // Only an enabled button that is shown can be clicked.
    public static void Click(Button button)
    {
        if (button.enabled && button.gameObject.activeInHierarchy)
            button.onClick.Invoke();
    }

    public static TitleControllerScript BuildTitle()
    {
        // Every field is set before Start is sent at the end. By the time BuildTitle returns, the
        // container holds one row per level, which the tests check.
        var title = Make<TitleControllerScript>("Title");
        RectTransform levels = title.TransmissionContainer = Make<RectTransform>("Transmission", title.transform);
        RectTransform options = title.OptionsContainer = Make<RectTransform>("Options", title.transform);
        // Both panels start hidden, and a key on the bare title opens the level panel.
        levels.gameObject.SetActive(false);
        options.gameObject.SetActive(false);
        title.LevelSelectContainer = Make<RectTransform>("Level List", levels);
        // The row prefab is a root object with a Button and a "Label" Text child. The tests read
        // the level name from child 0 of each row.
        GameObject row = Make<RectTransform>("Level Item").gameObject;
        row.AddComponent<Button>();
        Make<Text>("Label", row.transform);
        title.LevelSelectItemPrefab = row;
        title.LevelSelectBack = MakeButton("Back", levels, title.OnLevelBackButton);
        title.LevelSelectNext = MakeButton("Next", levels, title.OnLevelNextButton);
        title.OptionsBack = MakeButton("Back", options, title.OnOptionBackButton);
        title.OptionsNext = MakeButton("Next", options, title.OnOptionNextButton);
        title.SpeedSlider = Make<Slider>("Speed", options);
        title.SpeedSlider.onValueChanged.AddListener(title.OnSpeedSliderValueChanged);
        title.ChaosSlider = Make<Slider>("Chaos", options);
        title.ChaosSlider.onValueChanged.AddListener(title.OnChaosSliderValueChanged);
        title.gameObject.SendMessage("Start");
        return title;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException when i is not below the container's childCount.
    /// </summary>
    public static Button Row(TitleControllerScript title, int i) => title.LevelSelectContainer.GetChild(i).GetComponent<Button>();

    // A key opens the level list; the row is clicked, then Next.
    public static TitleControllerScript PickLevel(int row)
    {
        TitleControllerScript title = BuildTitle();
        Frame(title.gameObject, true);
        Click(Row(title, row));
        // The tests show LevelSelectNext is enabled only after a frame follows the row click.
        Frame(title.gameObject);
        Click(title.LevelSelectNext);
        return title;
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        var button = Make<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    public static (GameControllerScript, ActiveRingScript, BoopBoardSignalScript, BoopBoardSignalScript) BuildGame()
    {
        var game = Make<GameControllerScript>("Game Controller");
        // The end trigger's collider sits on its own object under an "End" child of the
        // controller.
        game.GameEndTrigger = Make<Collider>("End Trigger", Make<Transform>("End", game.transform));
        var ring = Make<ActiveRingScript>("Ring");
        ring.Parent = game;
        // One material asset is shared by every block renderer until a renderer's material
        // property copies it.
        var asset = new Material(Shader.Find("Standard"));
        return (game, ring, MakeBlock(Signal.Dot, asset), MakeBlock(Signal.Dash, asset));
    }

    static BoopBoardSignalScript MakeBlock(Signal signal, Material asset)
    {
        var block = Make<BoopBoardSignalScript>("Block");
        // Dot is child 0 and Dash is child 1, each with a renderer and a collider.
        foreach (string child in new[] { "Dot", "Dash" })
        {
            var renderer = Make<Renderer>(child, block.transform);
            renderer.sharedMaterial = asset;
            renderer.gameObject.AddComponent<Collider>();
        }
        // Start runs before SetSignal, which then chooses which child is shown.
        block.gameObject.SendMessage("Start");
        block.SetSignal(signal);
        return block;
    }

    public static ExampleWheelController BuildWheel()
    {
        // The Rigidbody is added first, so it sits on the same object as the controller.
        var wheel = Make<Rigidbody>("Wheel").gameObject.AddComponent<ExampleWheelController>();
        wheel.acceleration = 100f;
        wheel.motionVectorRenderer = Make<Renderer>("Motion Vectors", wheel.transform);
        wheel.motionVectorRenderer.sharedMaterial = new Material(Shader.Find("Standard"));
        wheel.gameObject.SendMessage("Start");
        return wheel;
    }
}
