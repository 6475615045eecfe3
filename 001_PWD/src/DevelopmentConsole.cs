/*
 * An on-screen error console drawn with IMGUI. HandleLogCallback appends Error and Exception
 * messages to a text buffer, skips any message whose timestamp-stripped text is already in it, and
 * reopens the window. OnGUI draws the buffer in a window over the top half of the screen, with a
 * font-size slider and Clear and Close buttons. The Enabled switch gates both collecting and
 * drawing; it is stored in PlayerPrefs and cached in a static field shared by every instance.
 * Awake destroys the component's own game object, and OnDestroy empties the buffer and detaches
 * the handler from Application.logMessageReceived.
 */
using UnityEngine;
using System.Text;

using System.Text.RegularExpressions;
using System.Collections.Generic;
using System;

public class DevelopmentConsole : MonoBehaviour
{
    [SerializeField]
    private Font _font;

    private float _fontSize = 20;
    private Vector2 _scrollPosition = Vector2.zero;

    private StringBuilder _bufferBuilder;
    private bool _closed;

    /// <summary>
    /// Null until first read; the getter then loads it once from PlayerPrefs, defaulting to off in
    /// the editor and on in player builds.
    /// </summary>
    private static bool? _enabled;

    public static bool Enabled
    {
        get
        {
            if (_enabled == null)
            {
                _enabled = (PlayerPrefs.GetInt("DevelopmentConsole", Application.isEditor ? 0 : 1) == 1);
            }
            return _enabled.Value;
        }
        set
        {
            // A null _enabled compares unequal to any value, so the first set always writes
            // PlayerPrefs, even if the stored value already matches.
            if (_enabled != value)
            {
                _enabled = value;
                PlayerPrefs.SetInt("DevelopmentConsole", _enabled.Value ? 1 : 0);
            }
        }
    }

    private void Awake()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        if (_bufferBuilder != null)
        {
            Clear();
            _bufferBuilder = null;
        }
        Application.logMessageReceived -= HandleLogCallback;
    }

    private void OnGUI()
    {
        if (Enabled)
        {
            if (CanShow())
            {
                GUIStyle.none.font = _font;
                GUI.skin.window.fontSize = GUI.skin.button.fontSize = 15;
                GUI.skin.label.fontSize = (int)_fontSize;
                GUI.backgroundColor = Color.black;
                // The window has a fixed id of 0 and a rect that spans the full width and the top
                // half of the screen height.
                GUILayout.Window(0, new Rect(0, 0, Screen.width, Screen.height / 2), WindowContent, "Development Console");
            }
        }
    }

    private void WindowContent(int windowID)
    {
        // Dragging the first touch adds its vertical delta to the scroll offset before
        // BeginScrollView reads it, so a touch drag scrolls the log.
        if (Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Moved)
            {
                _scrollPosition.y += t.deltaPosition.y;
            }
        }

        _scrollPosition = GUILayout.BeginScrollView(_scrollPosition);

        GUI.contentColor = Color.red;
        GUILayout.Label(_bufferBuilder.ToString(), GUILayout.MaxWidth(Screen.width));
        GUILayout.EndScrollView();

        GUILayout.BeginHorizontal();
        // The slider ranges from 15 to 35; OnGUI applies the new size to labels on its next pass.
        _fontSize = GUILayout.HorizontalSlider(_fontSize, 15, 35);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        GUI.contentColor = Color.white;
        if (GUILayout.Button("Clear", GUILayout.MaxWidth(100), GUILayout.MaxHeight(100)))
        {
            Clear();
        }
        if (GUILayout.Button("Close", GUILayout.MaxWidth(100), GUILayout.MaxHeight(100)))
        {
            Close();
        }
        GUILayout.EndHorizontal();
    }
    private bool CanShow()
    {
        // The window stays hidden while closed or while the buffer is empty.
        return !_closed && _bufferBuilder.Length > 0;
    }

    private void Clear()
    {
        _bufferBuilder.Remove(0, _bufferBuilder.Length);
    }

    private void Close()
    {
        _closed = true;
    }
    
    private void HandleLogCallback(string logString, string stackTrace, LogType type)
    {
        if (Enabled && CorrectType(type) && !InBuffer(logString))
        {
            _bufferBuilder.AppendLine(logString);
            // Any newly accepted message undoes Close, so the window shows again.
            _closed = false;
        }
    }

    private bool CorrectType(LogType type)
    {
        return type == LogType.Error || type == LogType.Exception;
    }

    /// <summary>
    /// The buffer holds the full messages, and the stripped text is searched for as a substring. A
    /// message that differs from an earlier one only in its timestamp therefore counts as already
    /// present.
    /// </summary>
    private bool InBuffer(string logString)
    {
        if (_bufferBuilder.Length > 0)
        {
            var currentBuffer = _bufferBuilder.ToString();
            if (currentBuffer.Contains(RemoveDateTime(logString)))
            {
                return true;
            }
        }
        return false;
    }

    private string RemoveDateTime(string str)
    {

        // Removes a '# [dd-dd:dd:dd] ' fragment; e.g. '# [12-08:30:15] Foo' becomes 'Foo'.
        var regex = new Regex(@"\# \[(\d{2})-(\d{2}):(\d{2}):(\d{2})\] ");
        return regex.Replace(str, string.Empty);
    }
}
