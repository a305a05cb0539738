// Stand-in for the UniClipboard plug-in (the phone's clipboard): it holds the text.
using UnityEngine;

public static class UniClipboard
{
    private static string clipboard = string.Empty;

    public static void SetText(string text)
    {
        clipboard = text;
        Engine.Print("clipboard: " + text);
    }

    public static string GetText() => clipboard;
}
