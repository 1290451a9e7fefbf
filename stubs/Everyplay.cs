// Stands in for the Everyplay SDK (global namespace), which records game play for sharing. Nothing
// is recorded or shown here: it keeps the recording state and the metadata, raises RecordingStopped
// when a recording stops, and logs Show, ShowSharingModal and PlayLastRecording.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
    public delegate void RecordingStoppedDelegate();

    public static event RecordingStoppedDelegate RecordingStopped;

    static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

    public static bool IsRecording { get; private set; }
    public static bool IsPaused { get; private set; }
    public static IDictionary<string, object> Metadata { get { return metadata; } }

    public static void StartRecording()
    {
        Debug.Log("Everyplay.StartRecording");
        IsRecording = true;
        IsPaused = false;
    }

    public static void PauseRecording()
    {
        Debug.Log("Everyplay.PauseRecording");
        if (IsRecording) IsPaused = true;
    }

    public static void ResumeRecording()
    {
        Debug.Log("Everyplay.ResumeRecording");
        if (IsRecording) IsPaused = false;
    }

    public static void StopRecording()
    {
        Debug.Log("Everyplay.StopRecording");
        if (!IsRecording) return;
        IsRecording = false;
        IsPaused = false;
        var handler = RecordingStopped;
        if (handler != null) handler();
    }

    public static void SetMetadata(string key, object val)
    {
        Debug.Log("Everyplay.SetMetadata " + key + " = " + val);
        metadata[key] = val;
    }

    public static void Show()
    {
        Debug.Log("Everyplay.Show");
    }

    public static void ShowSharingModal()
    {
        Debug.Log("Everyplay.ShowSharingModal");
    }

    public static void PlayLastRecording()
    {
        Debug.Log("Everyplay.PlayLastRecording");
    }
}
