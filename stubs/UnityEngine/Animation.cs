// Stand-in for Unity's legacy Animation: named clips of given lengths that play, stop and report isPlaying.
// Clips carry no curves, so they move nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public AnimationClip(float length) { this.length = length; }
        public float length { get; }
    }

    public sealed class AnimationState
    {
        internal bool playing;
        public string name { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        static readonly List<Animation> all = new List<Animation>();
        readonly List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            if (states.Count == 0) all.Add(this);
            states.Add(new AnimationState { name = newName, length = clip.length });
        }

        public AnimationState this[string name] => states.Find(s => s.name == name);

        public bool isPlaying => states.Exists(s => s.playing);

        // Stops the other clips; a clip that is already playing is not rewound.
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null) return false;
            foreach (AnimationState s in states) if (s != state && s.playing) { s.playing = false; s.time = 0f; }
            state.playing = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states) { s.playing = false; s.time = 0f; }
        }

        public IEnumerator GetEnumerator() => states.GetEnumerator();

        // A clip plays until its time passes the end (or the start, played backwards), then stops and rewinds.
        internal static void AdvanceAll(float dt)
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animation a in all)
            {
                if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
                foreach (AnimationState s in a.states)
                {
                    if (!s.playing) continue;
                    s.time += dt * s.speed;
                    if (s.speed >= 0f ? s.time >= s.length : s.time <= 0f) { s.playing = false; s.time = 0f; }
                }
            }
        }

        internal static void Reset() => all.Clear();
    }
}
