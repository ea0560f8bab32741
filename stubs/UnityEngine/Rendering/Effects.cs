// Stand-in for the Unity engine (UnityEngine): Light, Animation and audio components that only remember what was asked of them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public string lastPlayed;
        public int playCount;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name gets a new state here, unlike Unity, which gives null.
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
                return s;
            }
        }

        public void Play() { Play(clip != null ? clip.name : ""); }
        public void Play(string animation)
        {
            lastPlayed = animation;
            playCount++;
        }
        /// <summary>
        /// fadeLength is ignored here, so there is no blend, unlike Unity.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public int playCount;

        public void Play() { playCount++; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
