// Runs the start (example/) as its users do, with lines typed on its standard input, in a working directory
// of the test's own, and reads what it printed and the files it left.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

static class Start
{
    public const string Open = "call Canvas ClickListner.OpenTakePicture";
    public const string Shutter = "tap 360 1130";
    public const string Mail = "tap 285 1030";
    public const string Save = "tap 455 1030";
    public const string Retake = "tap 370 1170";
    public const string Torch = "tap 650 60";

    /// <summary>A target found, the photo mode opened, the shutter pressed and the frames until the share buttons show.</summary>
    public static readonly string[] Photo = { "found poster1", Open, Shutter, "frames 45" };

    public static string NewFolder() => Directory.CreateTempSubdirectory("arphoto-").FullName;

    public static string Run(params string[] lines) => RunIn(NewFolder(), "", lines);

    public static string RunIn(string folder, string flag, params string[] lines)
    {
        // An app on a phone never has root's right to pass file modes, so a root run drops it.
        var start = new ProcessStartInfo(Environment.IsPrivilegedProcess ? "setpriv" : "dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = folder };
        if (Environment.IsPrivilegedProcess)
        {
            start.ArgumentList.Add("--bounding-set=-dac_override,-dac_read_search");
            start.ArgumentList.Add("dotnet");
        }
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
        if (flag != "")
        {
            start.ArgumentList.Add(flag);
        }
        using Process process = Process.Start(start);
        process.StandardInput.Write(string.Join("\n", lines) + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    public static string Files(string folder) => Path.Combine(folder, "sdcard/Android/data/com.example.arphoto/files");

    public static string Pref(string folder, string key) =>
        File.ReadAllLines(Path.Combine(Files(folder), "PlayerPrefs.txt")).Select(l => l.Split('\t')).First(p => p[0] == key)[1];

    /// <summary>Each expected text is printed, in this order.</summary>
    public static void Ordered(string output, params string[] expected)
    {
        int at = 0;
        foreach (string text in expected)
        {
            int found = output.IndexOf(text, at, StringComparison.Ordinal);
            Assert.True(found >= 0, $"'{text}' not printed where expected in:\n{output}");
            at = found + text.Length;
        }
    }
}
