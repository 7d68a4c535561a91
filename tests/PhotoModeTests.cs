/*
 * Starts the program through Start's helpers and checks the photo mode, the torch, the back key,
 * autofocus and start-up by the lines it prints, the keys in PlayerPrefs.txt and the files it
 * leaves. Several cases begin from Start.Photo, which finds poster1, opens the photo mode, presses
 * the shutter and waits 45 frames for the share buttons. A case that reads files or keys makes its
 * folder with NewFolder first and passes it to RunIn, so the folder outlives the run; runs in the
 * same folder are successive starts of the app.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Start;

/// <summary>Jobs 18-27: the photo mode, the torch, the back key, autofocus and start-up (GuiFuctions, ClickListner).</summary>
public class PhotoModeTests
{
    /// <summary>
    /// Searches the whole files folder, subfolders included; Single throws on no match or on
    /// several, so each call also asserts that exactly one such photo exists.
    /// </summary>
    static string Photo(string folder, string name) => Directory.GetFiles(Files(folder), name, SearchOption.AllDirectories).Single();

    [Fact]
    public void PhotoModeOpensOnlyOnceATargetIsFoundAndStopsItsTracking()
    {
        // The shutter is tapped before any target is found, so the absence of progress and error
        // lines shows it does nothing then; Open only counts once poster1 is found.
        string output = Run(Open, Shutter, "found poster1", Open, "show ImageTarget1", "show ModelA(Clone)");
        Assert.DoesNotContain("[progress]", output);
        Assert.DoesNotContain("[error]", output);
        // After opening, tracking on the target is expected off and the spawned model gone.
        Ordered(output, "TrackableBehaviour enabled=False", "ModelA(Clone) is not in the scene");
    }

    [Fact]
    public void ShutterHidesTheHideChildrenAndCapturesAScreenSizedPngWithASerialThatLastsAcrossStarts()
    {
        string folder = NewFolder();
        // "frames 45" gives the capture time to finish before input ends and the program stops.
        string output = RunIn(folder, "", "found poster1", Open, Shutter, "show Frame", "frames 45");
        // The wait message and the capture sound come before Frame is hidden, and the progress is
        // hidden only after that.
        Ordered(output, "[progress] Please Wait...", "[sound] capturesound", "Frame active=False", "[progress] hidden");
        byte[] png = File.ReadAllBytes(Photo(folder, "poster1_0.png"));
        // A PNG stores width then height as big-endian 32-bit integers at bytes 16 and 20, inside
        // the IHDR chunk, so this reads the image size as 720 by 1280.
        Assert.Equal((720, 1280), (BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))));
        // A second start in the same folder must write serial 1, so the counter is kept on disk
        // between starts.
        RunIn(folder, "", [.. Start.Photo]);
        Photo(folder, "poster1_1.png");
    }

    [Fact]
    public void MailOpensTheComposerWithThePhotoOncePerPhoto()
    {
        string folder = NewFolder();
        string output = RunIn(folder, "", [.. Start.Photo, Mail, Mail]);
        // Two Mail taps on one photo give a single composer line.
        Assert.Single(Regex.Matches(output, @"\[email\]"));
        Assert.Contains("attachment " + Photo(folder, "poster1_0.png"), output);
    }

    /// <summary>
    /// The platform attribute is needed because File.SetUnixFileMode below is not supported on
    /// Windows.
    /// </summary>
    [Fact, System.Runtime.Versioning.SupportedOSPlatform("linux")]
    public void SaveCopiesThePhotoToThePicturesFolderAndTheGallery()
    {
        string folder = NewFolder();
        string output = RunIn(folder, "", [.. Start.Photo, Save]);
        Ordered(output, "[gallery]", "[toast] Image saved to gallery !!");
        string[] copies = Directory.GetFiles(Path.Combine(folder, "sdcard"), "1.png", SearchOption.AllDirectories);
        // One copy is expected in a pictures folder under sdcard and one under DCIM.
        Assert.Equal(2, copies.Length);
        Assert.Contains(copies, c => c.Contains("/DCIM/"));

        // The device denies the shared folder: the copy is kept in the app's own folder and still reaches the gallery.
        folder = NewFolder();
        // Both folders are made first because, once sdcard loses its write bit, nothing new can be
        // created directly inside it.
        Directory.CreateDirectory(Files(folder));
        Directory.CreateDirectory(Path.Combine(folder, "sdcard/DCIM"));
        // RunIn drops root's permission-override capabilities, so this read-and-execute mode holds
        // even when the tests run as root.
        File.SetUnixFileMode(Path.Combine(folder, "sdcard"), UnixFileMode.UserRead | UnixFileMode.UserExecute);
        Ordered(RunIn(folder, "", [.. Start.Photo, Save]), "[gallery]", "[toast] Image saved to gallery !!");
        // Only the app's own folder is counted, so the single copy there is the one kept when the
        // shared folder is denied.
        Assert.Single(Directory.GetFiles(Files(folder), "1.png", SearchOption.AllDirectories));
    }

    [Fact]
    public void RetakeTurnsTrackingBackOnShowsHideAndResetsTheShareButtons()
    {
        string output = Run([.. Start.Photo, Mail, Retake, "show ImageTarget1", "show Frame", Shutter, "frames 45", Mail]);
        // The second "[email]" after Retake shows the Mail button works again for the new photo,
        // poster1_1.
        Ordered(output, "poster1_0.png", "TrackableBehaviour enabled=True", "Frame active=True", "[email]", "poster1_1.png");
    }

    [Fact]
    public void ClosingResetsTheKeysTurnsTargetsOnAndDestroysUiObjects()
    {
        string folder = NewFolder();
        // UIPanel is made before any target is found, then the photo mode is opened and closed.
        string output = RunIn(folder, "", "call Canvas ClickListner.Instantiate UIPanel", "found poster1", Open,
            "call Canvas ClickListner.CloseTakePicture", "show UIPanel(Clone)", "show ImageTarget1", "found poster1", "show ModelA(Clone)");
        Ordered(output, "UIPanel(Clone) is not in the scene", "TrackableBehaviour enabled=True", "ModelA(Clone) active=True");
        // Closing stores the UITakePictures key as "false".
        Assert.Equal("false", Pref(folder, "UITakePictures"));
    }

    [Fact]
    public void TorchButtonTogglesTheTorchAndItsKey()
    {
        string folder = NewFolder();
        Assert.Contains("[torch] on", RunIn(folder, "", Torch));
        Assert.Equal("true", Pref(folder, "flashlightenable"));
        // A fresh start in the same folder taps twice, so the torch ends off and the key is
        // rewritten.
        Assert.Contains("[torch] off", RunIn(folder, "", Torch, Torch));
        Assert.Equal("false", Pref(folder, "flashlightenable"));
    }

    [Fact]
    public void BackKeyAsksBeforeQuitting()
    {
        // Cancel leaves the program running, so the first "show GUI" prints; after Yes it quits
        // and the second prints nothing.
        string output = Run("key Escape", "answer Cancel", "show GUI", "key Escape", "answer Yes", "show GUI");
        Ordered(output, "[alert] Alert: Do you really want to quit? [Yes] [Cancel]", "GUI active=True", "[alert]", "[quit]");
        // Single confirms the second show produced no line.
        Assert.Single(Regex.Matches(output, "GUI active"));
    }

    [Fact]
    public void WithoutContinuousAutofocusEachNewTouchAsksForOneAutofocusPass()
    {
        // With the flag, frames pass before and after one tap, and exactly one trigger-autofocus
        // line is expected.
        Assert.Single(Regex.Matches(RunIn(NewFolder(), "--no-autofocus", "frames 2", "tap 10 10", "frames 2"), "FOCUS_MODE_TRIGGERAUTO"));
        // With continuous autofocus, the default, a tap asks for no trigger pass.
        Assert.DoesNotContain("FOCUS_MODE_TRIGGERAUTO", Run("tap 10 10"));
    }

    [Fact]
    public void StartUpMakesThePicturesFolderAndCountsTheStarts()
    {
        string folder = NewFolder();
        RunIn(folder, "");
        RunIn(folder, "");
        Assert.Single(Directory.GetDirectories(Path.Combine(folder, "sdcard"), "* Pictures"));
        // Two starts in one folder leave one "* Pictures" folder and an instcount of 2.
        Assert.Equal("2", Pref(folder, "instcount"));
    }
}
