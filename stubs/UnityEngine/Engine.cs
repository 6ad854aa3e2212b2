// A stand-in for Unity's engine: levels, screen, time, randomness, input, animation and sound
// state (no sound device), logging and the attributes the scripts carry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate;

        // The level loads at the end of the frame.
        public static void LoadLevel(int index) => Host.levelToLoad = index;
        public static void LoadLevel(string name) => Host.levelToLoad = Host.IndexOf(name);
        public static void Quit() => Host.Quit = true;
        /// <summary>
        /// Prints the URL in this stub; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Host.Out.WriteLine(url);
    }

    public static class Screen
    {
        public static int width, height;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen) =>
            (Screen.width, Screen.height, fullScreen) = (width, height, fullscreen);
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s in this stub. In Unity, deltaTime is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
        public static float time => Host.frames / 60f;
    }

    // Seeded the same on each start, so a run repeats.
    public static class Random
    {
        static System.Random random;

        internal static void Reset() => random = new System.Random(1);

        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public enum KeyCode
    {
        Space, A, K, R, S, T, F5, F11, Escape, LeftControl, RightControl, LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended
    }

    public struct Touch
    {
        public TouchPhase phase;
        // Bottom left is 0, 0.
        public Vector2 position;
    }

    public static class Input
    {
        internal static ICollection<KeyCode> down = new KeyCode[0], held = new KeyCode[0];
        internal static float wheel;

        public static Touch[] touches { get; internal set; } = new Touch[0];

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? wheel : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Out.WriteLine(message);
    }

    public class Animator : Behaviour
    {
        internal string state;
        internal float normalizedTime;
        internal Dictionary<string, float> lengths;
        internal Dictionary<string, string> triggers;

        // A trigger that the controller lacks changes nothing.
        public void SetTrigger(string name)
        {
            if (triggers.TryGetValue(name, out string next)) (state, normalizedTime) = (next, 0);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, normalizedTime);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime) => (this.state, this.normalizedTime) = (state, normalizedTime);

        public float normalizedTime { get; }

        public bool IsName(string name) => name == state;
    }

    public enum WrapMode
    {
        Loop = 2
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public WrapMode wrapMode;

        /// <summary>
        /// Plays nothing in this stub; Unity starts the named clip.
        /// </summary>
        public void Play(string animation)
        {
        }

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();
    }

    public class AudioClip : Object
    {
        internal float length;
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume;
    }

    // Keeps only whether a sound is playing: from a play until its clip's length has passed.
    public class AudioSource : Behaviour
    {
        float until = -1;
        public AudioClip clip;
        public bool loop;

        public bool isPlaying => Time.time < until;

        public void Play() => until = Time.time + (loop ? float.PositiveInfinity : clip.length);

        public void PlayOneShot(AudioClip clip) => until = Math.Max(until, Time.time + clip.length);
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }
}
