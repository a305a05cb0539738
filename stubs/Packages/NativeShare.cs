// Stand-in for the NativeShare plug-in (the phone's share sheet): it prints what would be shared.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    private readonly List<string> files = new List<string>();
    private string subject = string.Empty;
    private string text = string.Empty;

    public NativeShare AddFile(string filePath, string mime = null)
    {
        files.Add(filePath);
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share() => Engine.Print("share sheet: files=" + string.Join(",", files) + " subject=" + subject + " text=" + text);
}
