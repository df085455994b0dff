/*
 * Routes log messages at a given severity to the in-game console, when one exists, and to Unity's
 * log. Every method has Conditional attributes for DEVELOPMENT_BUILD and UNITY_EDITOR, so call
 * sites compiled without either symbol make no call at all.
 */
using System;
using System.Diagnostics;
using UnityEngine;

namespace brireto {
    public static class Logger
    {
        private static float _timestamp = 0;

        [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
        public static void LogException(Exception message)
        {
            Log(message.ToString(), MessageSeverity.Error);
        }

        [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void LogError(object message)
    {
        Log(message, MessageSeverity.Error);
    }

        [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void LogWarning(object message)
    {
        Log(message, MessageSeverity.Warning);
    }

        [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void LogInfo(object message, bool trackTime = false)
    {
        Log(message, MessageSeverity.Information, trackTime);
    }

        [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void Log(object message, MessageSeverity severity = MessageSeverity.Debug, bool trackTime = false)
    {
        if (trackTime)
        {
            // A timestamp of 0 means no measurement is open, and it is shared by all callers. The
            // first tracked call starts a measurement and the next one closes it: a start at 10.0
            // and an end at 12.5 append " (2.5 s)".
            if (_timestamp == 0)
            {
                _timestamp = Time.realtimeSinceStartup;
            }
            else
            {
                // Concatenating turns the message into a string that includes its ToString text.
                message += String.Format(" ({0} s)", Time.realtimeSinceStartup - _timestamp);
                _timestamp = 0;
            }
        }

        if (GameConsole.Instance)
        {
            GameConsole.Log(message.ToString(), severity);
        }

        switch (severity)
        {
            case MessageSeverity.Warning:
                UnityEngine.Debug.LogWarning(message);
                break;
            case MessageSeverity.Error:
                UnityEngine.Debug.LogError(message);
                break;
            // Debug and Information messages both go to Debug.Log.
            default:
                UnityEngine.Debug.Log(message);
                break;
        }
    }

    }
}
