/*
 * Mirrors Unity log messages into an on-screen text element. While enabled, it receives each log
 * and appends a timestamped line, coloured by severity with rich-text tags. It then trims the
 * buffer to the newest maxLines lines and stores the result. Update copies the stored text into
 * the element only when it differs, so the element changes at most once per frame.
 */
using System;
using System.Text;
using TMPro;
using UnityEngine;

public class UILogger : MonoBehaviour
{
    [Header("UI Elements")]
    public TMP_Text logText;
    public int maxLines = 50;

    private StringBuilder logBuilder = new StringBuilder();
    private string pendingText = "";

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable means logs raised while the
        // component is disabled are never shown.
        Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        string prefix = DateTime.Now.ToString("HH:mm:ss");

        switch (type)
        {
            case LogType.Error:
            case LogType.Exception:
                logBuilder.AppendLine($"<color=red>[{prefix}] {logString}</color>");
                break;
            case LogType.Warning:
                logBuilder.AppendLine($"<color=yellow>[{prefix}] {logString}</color>");
                break;
            default:
                logBuilder.AppendLine($"[{prefix}] {logString}");
                break;
        }

        // TrimEnd removes the final newline so the split gives no empty last entry. For example,
        // with maxLines 50 and 51 lines, the loop starts at index 1, which keeps the newest 50
        // lines and drops the oldest.
        string[] lines = logBuilder.ToString().TrimEnd('\n').Split('\n');
        if (lines.Length > maxLines)
        {
            logBuilder.Clear();
            for (int i = lines.Length - maxLines; i < lines.Length; i++)
            {
                logBuilder.AppendLine(lines[i]);
            }
        }

        // Storing the text here defers the UI write to Update.
        pendingText = logBuilder.ToString();
    }

    void Update()
    {
        if (logText != null && logText.text != pendingText)
        {
            logText.text = pendingText;
        }
    }

    /// <summary>
    /// Clears the buffer and the shown text immediately instead of waiting for Update.
    /// </summary>
    public void ClearLog()
    {
        logBuilder.Clear();
        pendingText = "";
        if (logText != null) logText.text = "";
    }
}
