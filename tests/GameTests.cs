/*
 * Checks the title, game and wheel scripts by building their scenes with the Scenes helpers and
 * driving them with Frame, Click, slider values and trigger messages. Each test then asserts on
 * panel visibility, score, scene name, material values or the motion amount. The engine's input,
 * active scene and GameManager.Instance are static, so a test that holds a key clears it before it
 * ends.
 */
using System;
using System.IO;
using MCH_Global;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Signal = GameControllerScript.MorseSignals;
using static Scenes;

// One class, so the tests that share the engine's static state run one at a time.
public class GameTests
{
    /// <summary>
    /// Child 0 of a block is the Dot renderer and child 1 the Dash renderer.
    /// </summary>
    static Renderer Child(BoopBoardSignalScript block, int i) => block.transform.GetChild(i).GetComponent<Renderer>();

    /// <summary>
    /// Gives whether Dot is shown, whether Dash is shown, and the block's Height.
    /// </summary>
    static (bool, bool, int) Shown(BoopBoardSignalScript b) => (Child(b, 0).gameObject.activeInHierarchy, Child(b, 1).gameObject.activeInHierarchy, b.Height);

    [Fact]
    public void KeyOpensLevelPanelOnlyOnBareTitle()
    {
        TitleControllerScript title = BuildTitle();
        Frame(title.gameObject, true);
        Assert.True(title.TransmissionContainer.gameObject.activeInHierarchy);
        // After PickLevel the options panel is showing, so a key no longer opens the level panel.
        title = PickLevel(0);
        Frame(title.gameObject, true);
        Assert.False(title.TransmissionContainer.gameObject.activeInHierarchy);
    }

    [Fact]
    public void LevelListHasARowPerLevelAndNextWaitsForASelection()
    {
        TitleControllerScript title = BuildTitle();
        var levels = GameManager.Instance.LevelList;
        Assert.Equal(levels.Count, title.LevelSelectContainer.childCount);
        Assert.Equal(levels[2].Name, title.LevelSelectContainer.GetChild(2).GetChild(0).GetComponent<Text>().text);
        // Each row takes 60 plus 10 overall, so with 4 levels the container would be 250 high.
        Assert.Equal(levels.Count * 60 + 10, title.LevelSelectContainer.sizeDelta.y);
        Frame(title.gameObject, true);
        // Next stays disabled until a row is chosen.
        Assert.False(title.LevelSelectNext.enabled);
        Click(Row(title, 2));
        // The frame after the click is what enables Next.
        Frame(title.gameObject);
        Assert.True(title.LevelSelectNext.enabled);
    }

    [Fact]
    public void PanelButtonsMoveBetweenPanels()
    {
        TitleControllerScript title = BuildTitle();
        Frame(title.gameObject, true);
        Click(title.LevelSelectBack);
        Assert.False(title.TransmissionContainer.gameObject.activeInHierarchy);
        title = PickLevel(0);
        Assert.True(title.OptionsContainer.gameObject.activeInHierarchy);
        Click(title.OptionsBack);
        Assert.False(title.OptionsContainer.gameObject.activeInHierarchy);
        Assert.True(title.TransmissionContainer.gameObject.activeInHierarchy);
    }

    [Fact]
    public void OptionsNextHandsTheChoicesOnAndLoadsGame()
    {
        TitleControllerScript title = PickLevel(1);
        title.SpeedSlider.value = 4;
        title.ChaosSlider.value = 2;
        Click(title.OptionsNext);
        GameManager manager = GameManager.Instance;
        // The selected level must be the very list entry for row 1, not a copy.
        Assert.Same(manager.LevelList[1], manager.SelectedLevel);
        Assert.Equal((4, 2), (manager.SelectedSpeed, manager.SelectedChaos));
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SignalShowsItsChildAndKeepsItsOwnColour()
    {
        var (_, _, dot, dash) = BuildGame();
        Color colour = Child(dot, 0).material.color;
        Assert.Equal((true, false, 1), Shown(dot));
        dot.SetSignal(Signal.Dash);
        // A dash is 3 high, while a dot and an empty signal are 1.
        Assert.Equal((false, true, 3), Shown(dot));
        // The Dash child takes on the colour the Dot child had.
        Assert.Equal(colour, Child(dot, 1).material.color);
        dot.BoopBoardDot(Signal.Empty);
        Assert.Equal((false, false, 1), Shown(dot));
        // The Dash block's hidden Dot child ends with a colour alpha of 0 in its shared material.
        Assert.Equal(0f, Child(dash, 0).sharedMaterial.color.a);
    }

    [Fact]
    public void BoopScoresOnlyWhenSwitchedOnOverABlock()
    {
        var (game, ring, dot, dash) = BuildGame();
        Collider block = dot.transform.GetChild(0).GetComponent<Collider>();
        Action<string> send = message => ring.gameObject.SendMessage(message, block);
        // Switching on before Enter, and switching on again without a switch-off, leaves the Stay
        // below unscored.
        ring.SetColliderEnabled(false);
        ring.SetColliderEnabled(true);
        send("OnTriggerEnter");
        ring.SetColliderEnabled(true);
        send("OnTriggerStay");
        Assert.Equal(0, game.Score);
        // Off and then on while already over the block makes the next Stay score.
        ring.SetColliderEnabled(false);
        ring.SetColliderEnabled(true);
        send("OnTriggerStay");
        Assert.Equal(1, game.Score);
        Assert.Equal(Color.white, Child(dot, 0).material.GetColor("_EmissionColor"));
        // After an Exit and a frame, entering and staying again without switching scores nothing.
        send("OnTriggerExit");
        Frame(ring.gameObject);
        send("OnTriggerEnter");
        send("OnTriggerStay");
        Assert.Equal(1, game.Score);
        Collider other = Child(dash, 0).GetComponent<Collider>();
        // Entering and leaving the dash block's collider means that switching on alone is enough
        // for the next Stay over the dot to score, bringing the score to 2.
        ring.gameObject.SendMessage("OnTriggerEnter", other);
        ring.gameObject.SendMessage("OnTriggerExit", other);
        ring.SetColliderEnabled(true);
        send("OnTriggerStay");
        Assert.Equal(2, game.Score);
    }

    [Fact]
    public void EndTriggerEndsTheGame()
    {
        var (game, ring, _, _) = BuildGame();
        game.OnGoodHit();
        // Debug.Log writes to the console, so output is captured to check the logged score and
        // then restored.
        TextWriter stdout = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        ring.gameObject.SendMessage("OnTriggerEnter", game.GameEndTrigger);
        Console.SetOut(stdout);
        Assert.Contains("score 1", log.ToString());
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WheelWritesTheClampedMotionAmount()
    {
        ExampleWheelController wheel = BuildWheel();
        Func<float> motion = () => wheel.motionVectorRenderer.material.GetFloat(Shader.PropertyToID("_MotionAmount"));
        Input.keys.Add(KeyCode.UpArrow);
        for (int i = 0; i < 5; i++) Frame(wheel.gameObject);
        // Compared to 4 decimal places, since the value is built up from float steps.
        Assert.Equal(0.1f, motion(), 4);
        for (int i = 0; i < 10; i++) Frame(wheel.gameObject);
        Assert.Equal(0.25f, motion());
        Input.keys.Clear();
        Input.keys.Add(KeyCode.DownArrow);
        // 30 frames of DownArrow drive the value to the opposite clamp, -0.25.
        for (int i = 0; i < 30; i++) Frame(wheel.gameObject);
        Input.keys.Clear();
        Assert.Equal(-0.25f, motion());
    }

    [Fact]
    public void MaterialFactoryCachesByNameAndDisposesAll()
    {
        var factory = new MaterialFactory();
        Material material = factory.Get("Hidden/Internal-Colored");
        Assert.Same(material, factory.Get("Hidden/Internal-Colored"));
        // Cached materials take the shader's last path part after a "PostFX - " prefix and are
        // flagged DontSave.
        Assert.Equal(("PostFX - Internal-Colored", HideFlags.DontSave), (material.name, material.hideFlags));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));
        factory.Dispose();
        // The destroyed material equals null through the engine's Object equality.
        Assert.True(material == null);
    }
}
