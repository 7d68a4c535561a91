/*
 * Checks the canvas and panel handlers, camera switching, texture and sprite stepping, toggles,
 * animation, audio, URLs, quitting, fades and glowing by what the program prints, mostly through
 * "call" lines that invoke a named method on an object. One case builds a ChangeTextures
 * in-process and passes if no exception is thrown.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Start;

/// <summary>Jobs 5-17: the UI event targets (AttachCamera, ClickListner, ChangeTextures, Glowing).</summary>
public class UiEventTests
{
    const string TempPanel = "call Canvas ClickListner.Instantiate TempPanel";

    [Fact]
    public void CanvasGetsTheMainCameraAndANewTempPanelDeletesTheOthers()
    {
        // The second TempPanel replaces the first, so only one clone is reported.
        string output = Run("show Canvas", "found poster1", TempPanel, "frames 1", TempPanel, "frames 1", "show TempPanel(Clone)");
        // The Canvas line repeats because the first "show Canvas" prints before the panels and the
        // shows of the clone print after.
        Ordered(output, "Canvas enabled=True camera=Camera", "TempPanel(Clone) active=True", "Canvas enabled=True camera=Camera");
        Assert.Single(Regex.Matches(output, @"TempPanel\(Clone\) active"));
    }

    [Fact]
    public void PanelsCloseByTagByNameAndFromThemselves()
    {
        string output = Run("found poster1", TempPanel, "call Canvas AttachCamera.CloseDeleteCanvas", "show TempPanel(Clone)",
            TempPanel, "call Canvas AttachCamera.DeleteSelectedCanvas TempPanel(Clone)", "show TempPanel(Clone)",
            TempPanel, "call TempPanel(Clone) AttachCamera.DeleteCurrentCanvas", "show TempPanel(Clone)", "show Canvas");
        // The tag, the name and the panel's own call each remove one clone, giving three absent
        // reports, while Canvas stays.
        Assert.Equal(3, Regex.Matches(output, @"TempPanel\(Clone\) is not in the scene").Count);
        Assert.Contains("Canvas active=True", output);
    }

    [Fact]
    public void FindObjectPlayAnimationPlaysTheListedClipResumed()
    {
        string output = Run("found poster1", "call Canvas AttachCamera.FindObjectPlayAnimation", "show ModelA(Clone)");
        // The clip named in the model's list plays at speed 1.
        Ordered(output, "[animation] ModelA(Clone) plays Spin", "playing=Spin speed=1");
    }

    [Fact]
    public void CamerasSwitchBetweenTheArAndTheCloseCameraAndTheKeyFollows()
    {
        string folder = NewFolder();
        string output = RunIn(folder, "", "call Canvas AttachCamera.EnableSecondaryCamera", "call Canvas AttachCamera.PlayCameraAnimation Zoom",
            "show CloseCamera", "show Camera");
        // The close camera plays Zoom, and the AR Camera goes from enabled to disabled.
        Ordered(output, "[animation] CloseCamera plays Zoom", "Camera enabled=True", "Camera enabled=False");
        Assert.Equal("true", Pref(folder, "SecondaryCamera"));
        // A second start in the same folder switches back, so the close camera is inactive and the
        // key becomes "false".
        output = RunIn(folder, "", "call Canvas AttachCamera.EnableSecondaryCamera", "call Canvas AttachCamera.EnableARCamera", "show CloseCamera", "show Camera");
        Ordered(output, "CloseCamera active=False", "Camera enabled=True");
        Assert.Equal("false", Pref(folder, "SecondaryCamera"));
    }

    [Fact]
    public void TexturesAndSpritesStepAndWrapAtBothEnds()
    {
        string output = Run("found poster1", "call ModelA(Clone) ChangeTextures.ChangeCoatPrevious", "show ModelA(Clone)",
            "call Canvas ClickListner.NextButton ModelA(Clone)", "show ModelA(Clone)",
            "call Canvas ClickListner.PreviousButton Coat", "show Coat", "call Coat ChangeTextures.ChangeCoatNext", "show Coat");
        // Previous from the first texture wraps to coat3 and next from the last wraps to coat1,
        // for textures on the model and for sprites on Coat.
        Ordered(output, "texture=coat3", "texture=coat1", "sprite=coat3", "sprite=coat1");
    }

    [Fact]
    public void WithNoTexturesNeitherButtonChangesAnything()
    {
        // No asserts: the case passes if stepping over an empty texture array in both directions
        // throws nothing.
        var textures = new GameObject().AddComponent<ChangeTextures>();
        textures.textures3d = new Texture2D[0];
        textures.ChangeCoatPrevious();
        textures.ChangeCoatNext();
        textures.ChangeCoatPrevious();
    }

    [Fact]
    public void TogglesFlipCanvasObjectAndInteractables()
    {
        string output = Run("call Canvas ClickListner.ToggleCanvas Canvas", "call Canvas ClickListner.ToggleGameObject Logo",
            "call Canvas ClickListner.ToggleButtonInteractable Button", "call Canvas ClickListner.ToggleCheckboxInteractable Toggle",
            "call Canvas ClickListner.ToggleInputfieldInteractable InputField",
            "show Canvas", "show Logo", "show Button", "show Toggle", "show InputField");
        // Each target is flipped once from its starting state, so all five are reported off.
        Ordered(output, "Canvas enabled=False", "Logo active=False", "Button interactable=False", "Toggle interactable=False",
            "InputField interactable=False");
    }

    [Fact]
    public void FindObjAndEnableActivatesInactiveObjectsWithTheTag()
    {
        // EnableARCamera leaves CloseCamera inactive; finding by the CloseCam tag activates it
        // again.
        string output = Run("call Canvas AttachCamera.EnableARCamera", "show CloseCamera", "call Canvas ClickListner.FindObjAndEnable CloseCam", "show CloseCamera");
        Ordered(output, "CloseCamera active=False", "CloseCamera active=True");
    }

    [Fact]
    public void PlayAnimationPlaysClipsItHasAndIgnoresOthers()
    {
        string output = Run("call Canvas ClickListner.PlayAnimation Spin", "call Canvas ClickListner.PlayAnimation Missing");
        Assert.Contains("[animation] Canvas plays Spin", output);
        Assert.DoesNotContain("Missing", output);
        // A clip the object lacks is skipped without an error line.
        Assert.DoesNotContain("[error]", output);
    }

    [Fact]
    public void PlayAudioPlaysTheClip()
    {
        Assert.Contains("[audio] Click", Run("call Canvas ClickListner.PlayAudio Click"));
    }

    [Fact]
    public void InstantiateAndInstantiateUIUnderTheParentReplacingTempPanels()
    {
        string output = Run("found poster1", "call Canvas ClickListner.Instantiate UIPanel", "show UIPanel(Clone)",
            "call Canvas ClickListner.InstantiateUI TempPanel", "call Canvas ClickListner.InstantiateUI TempPanel", "show TempPanel(Clone)");
        Ordered(output, "UIPanel(Clone) active=True", "TempPanel(Clone) active=True", "parent=Panels");
        Assert.Single(Regex.Matches(output, @"TempPanel\(Clone\) active"));
    }

    [Fact]
    public void OpenUrlOpensItAndQuitQuits()
    {
        string output = Run("call Canvas ClickListner.OpenURL http://example.com/app", "call Canvas ClickListner.Quit", "show Canvas");
        Ordered(output, "[url] http://example.com/app", "[quit]");
        // After Quit the program stops, so the later show prints nothing.
        Assert.DoesNotContain("Canvas active", output);
    }

    [Fact]
    public void FadeImageAndTextFadeOut()
    {
        string output = Run("show Splash", "frames 50", "show Splash", "show Title");
        // The invariant culture parses the dot decimal regardless of the machine's locale.
        float[] alpha = Regex.Matches(output, @"alpha=([\d.]+)").Select(m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        Assert.Equal(1f, alpha[0]);
        // Before any frames Splash is fully opaque; after 50 frames both Splash and Title must be
        // below half.
        Assert.True(alpha[1] < 0.5f && alpha[2] < 0.5f, output);
    }

    [Fact]
    public void GlowingPulsesTheEmissionColourWithTime()
    {
        string output = Run("found poster1", "frames 1", "show ModelA(Clone)", "frames 10", "show ModelA(Clone)");
        string[] emission = Regex.Matches(output, @"emission=(RGBA\([^)]*\))").Select(m => m.Groups[1].Value).ToArray();
        Assert.NotEqual(emission[0], emission[1]);
        // The emission must change between the two shows and never be all zero.
        Assert.DoesNotContain("RGBA(0.000, 0.000, 0.000, 0.000)", emission);
    }
}
