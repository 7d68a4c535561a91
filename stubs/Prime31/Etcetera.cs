// Stand-in for the Etcetera Android plug-in (dialogs, toasts, the email composer and the gallery): no phone,
// so each call prints what the phone would show; the gallery is a folder of the working directory.
using System;
using System.IO;
using System.Linq;

public class EtceteraAndroid
{
    internal static string[] openAlert;
    static bool progressShown;

    public static void setAlertDialogTheme(int theme) { }

    public static void showAlert(string title, string message, string positiveButton, string negativeButton)
    {
        openAlert = new[] { positiveButton, negativeButton };
        Console.WriteLine($"[alert] {title}: {message} [{positiveButton}] [{negativeButton}]");
    }

    public static void showProgressDialog(string title, string message)
    {
        progressShown = true;
        Console.WriteLine("[progress] " + (title + " " + message).Trim());
    }

    public static void hideProgressDialog()
    {
        if (progressShown)
        {
            progressShown = false;
            Console.WriteLine("[progress] hidden");
        }
    }

    public static void showToast(string text, bool useShortDuration) => Console.WriteLine("[toast] " + text);

    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath) =>
        Console.WriteLine($"[email] to '{toAddress}', subject '{subject}', attachment {attachmentFilePath}");

    public static void saveImageToGallery(string pathToPhoto, string title)
    {
        string gallery = Directory.CreateDirectory(Path.Combine(Directory.GetCurrentDirectory(), "sdcard/DCIM")).FullName;
        string copy = Path.Combine(gallery, Path.GetFileName(pathToPhoto));
        File.Copy(pathToPhoto, copy, true);
        Console.WriteLine($"[gallery] {copy} ({title})");
    }
}

public class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;

    /// <summary>The user presses a button of the open alert.</summary>
    internal static void Answer(string button)
    {
        if (EtceteraAndroid.openAlert == null || !EtceteraAndroid.openAlert.Contains(button))
        {
            Console.WriteLine("[alert] no such button open: " + button);
            return;
        }
        EtceteraAndroid.openAlert = null;
        alertButtonClickedEvent?.Invoke(button);
    }
}
