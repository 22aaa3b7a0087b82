// Stand-in for UnityEngine.Time, Debug, Application, Screen, Input, LayerMask and their enums (Unity engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Time moves only when the host calls Advance, one fixed 1/30 s step a frame; the rest gives
    /// fixed values or logs.
    /// </summary>
    public static class Time
    {
        // One frame of the stand-in lasts 1/30 s.
        public const float FrameStep = 1f / 30f;

        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>
        /// Fixed at 1/30 s and read-only, unlike Unity, where it defaults to 0.02 s and can be set.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return FrameStep; }
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameStep;
            deltaTime = FrameStep * timeScale;
            time += deltaTime;
            // Grows by the fixed step per frame, unlike Unity's wall-clock value.
            realtimeSinceStartup += FrameStep;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    // Unity's console: written to standard error.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception e)
        {
            Console.Error.WriteLine("Exception: " + e);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            EngineHost.Quit();
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public enum KeyCode
    {
        None = 0, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    // No keyboard, mouse or touch reaches the stand-in: the host clicks through SendMessage.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers; the project's own layers take the free slots from 8 up as they are named.
        static readonly List<string> sNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int v)
        {
            return new LayerMask { value = v };
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = sNames.IndexOf(layerName);
            if (i >= 0) return i;
            // Unity returns -1 for a name not defined in the project; here an unknown name is
            // given the next slot until 32 are taken.
            if (sNames.Count >= 32) return -1;
            sNames.Add(layerName);
            return sNames.Count - 1;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < sNames.Count ? sNames[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }
}
