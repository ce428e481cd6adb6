// Stand-in for the Spine runtime's Spine.AnimationState and TrackEntry (spine-csharp before 3.5): tracks of named
// animations, each lasting a nominal Duration, with queued entries and the Complete event on the frame clock.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal string name;
        internal bool loop;
        internal float delay, time, lastTime;
        internal TrackEntry next;
    }

    public class AnimationState
    {
        /// <summary>
        /// Every animation lasts this fixed half second here, whatever its name; the Spine runtime
        /// takes each animation's length from the skeleton data.
        /// </summary>
        internal const float Duration = 0.5f;
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public event CompleteDelegate Complete;
        public float TimeScale { get; set; } = 1f;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        internal TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return tracks[trackIndex] = new TrackEntry { name = animationName, loop = loop };
        }

        // A delay of 0 or less counts from the end of the entry before it.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null) return SetAnimation(trackIndex, animationName, loop);
            while (last.next != null) last = last.next;
            return last.next = new TrackEntry { name = animationName, loop = loop, delay = delay <= 0 ? delay + Duration : delay };
        }

        public void ClearTracks() { tracks.Clear(); }

        internal void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry cur = tracks[i];
                if (cur == null) continue;
                cur.time += delta;
                bool done = cur.loop ? cur.lastTime % Duration > cur.time % Duration : cur.lastTime < Duration && cur.time >= Duration;
                cur.lastTime = cur.time;
                if (done) Complete?.Invoke(this, i, (int)(cur.time / Duration));
                if (i >= tracks.Count || tracks[i] != cur) continue;
                if (cur.next != null)
                {
                    if (cur.lastTime >= cur.next.delay) { cur.next.time = cur.next.lastTime = cur.lastTime - cur.next.delay; tracks[i] = cur.next; }
                }
                else if (!cur.loop && cur.lastTime >= Duration) tracks[i] = null;
            }
        }
    }
}
