/*
 * Exposes editor-style application state that also works in player builds. In the editor each
 * property returns a value from the static InternalEditorState fields. In a build it falls back to
 * a fixed value or to a runtime source such as the AppDomain base directory, Application.dataPath
 * or Time.realtimeSinceStartup. Nothing here assigns InternalEditorState, so in the editor the
 * properties return whatever was last stored there, which is false, null or 0 until set.
 * ToDebugString gathers every property into one text for logging.
 */
using System;
using UnityEngine;
public static class ApplicationState {

        public static bool isPlayingOrWillChangePlaymode
        {
            // In a build this is always true, because a player is always in play mode.
            get { return Application.isEditor ? InternalEditorState.isPlayingOrWillChangePlaymode : true; }
        }

        public static bool isPaused
        {
            get { return Application.isEditor ? InternalEditorState.isPaused : false; }
        }

        public static bool isCompiling
        {
            get { return Application.isEditor ? InternalEditorState.isCompiling : false; }
        }

        public static bool isUpdating
        {
            get { return Application.isEditor ? InternalEditorState.isUpdating : false; }
        }

        public static bool isRemoteConnected
        {
            get { return Application.isEditor ? InternalEditorState.isRemoteConnected : false; }
        }

        public static string applicationPath
        {
            // In a build this is the AppDomain base directory, not a stored editor path.
            get { return Application.isEditor ? InternalEditorState.applicationPath : AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static double timeSinceStartup
        {
            // A build reports Time.realtimeSinceStartup widened to double, so this is seconds
            // since the player started.
            get { return Application.isEditor ? InternalEditorState.timeSinceStartup : Time.realtimeSinceStartup; }
        }

        public static bool isPlaying
        {
            get { return Application.isEditor ? InternalEditorState.isPlaying : true; }
        }
        
        public static string applicationContentsPath
        {
            get { return Application.isEditor ? InternalEditorState.applicationContentsPath : Application.dataPath; }
        }

        public static bool isAboutToEnterPlayMode
        {
            // In the editor this is true only when not playing and the stored time is exactly 0,
            // for example before InternalEditorState.timeSinceStartup has been set. In a build it
            // is always false.
            get { return Application.isEditor ? (!isPlaying && (timeSinceStartup == 0)) : false; }
        }

        /// <summary>
        /// Builds one line per property, plus Application.isEditor, joined with
        /// Environment.NewLine. Each value is read through the same editor/build switch that the
        /// properties use.
        /// </summary>
        public static string ToDebugString()
        {
            return
             "Application.isEditor = " + Application.isEditor + Environment.NewLine +
             "isPlayingOrWillChangePlaymode = " + isPlayingOrWillChangePlaymode + Environment.NewLine +
             "isPaused = " + isPaused + Environment.NewLine +
             "isCompiling = " + isCompiling + Environment.NewLine +
             "isUpdating = " + isUpdating + Environment.NewLine +
             "isRemoteConnected = " + isRemoteConnected + Environment.NewLine +
             "applicationPath = " + applicationPath + Environment.NewLine +
             "timeSinceStartup = " + timeSinceStartup + Environment.NewLine +
             "isPlaying = " + isPlaying + Environment.NewLine +
             "applicationContentsPath = " + applicationContentsPath + Environment.NewLine +
             "isAboutToEnterPlayMode = " + isAboutToEnterPlayMode + Environment.NewLine;
        }

        /// <summary>
        /// These are plain public static fields, so any code can write them. The ApplicationState
        /// getters read them only when Application.isEditor is true.
        /// </summary>
        public static class InternalEditorState {
            public static bool isPlayingOrWillChangePlaymode;
            public static bool isPaused;
            public static bool isCompiling;
            public static bool isUpdating;
            public static bool isRemoteConnected;
            public static string applicationPath;
            public static double timeSinceStartup;
            public static bool isPlaying;
            public static string applicationContentsPath;

            /// <summary>
            /// Unlike the outer ToDebugString, this prints the raw stored fields whether or not the
            /// code runs in the editor. It also leaves out isAboutToEnterPlayMode, which is derived
            /// rather than stored.
            /// </summary>
            public static string ToDebugString()
            {
                return
                "isPlayingOrWillChangePlaymode = " + isPlayingOrWillChangePlaymode + Environment.NewLine +
                "isPaused = " + isPaused + Environment.NewLine +
                "isCompiling = " + isCompiling + Environment.NewLine +
                "isUpdating = " + isUpdating + Environment.NewLine +
                "isRemoteConnected = " + isRemoteConnected + Environment.NewLine +
                "applicationPath = " + applicationPath + Environment.NewLine +
                "timeSinceStartup = " + timeSinceStartup + Environment.NewLine +
                "isPlaying = " + isPlaying + Environment.NewLine +
                "applicationContentsPath = " + applicationContentsPath + Environment.NewLine;
            }
        }
    }
