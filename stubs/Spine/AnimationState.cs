// Stand-in for the Spine runtime's animation state (Spine is not on this machine): named animations with their durations,
// tracks that advance with time and raise Complete each time their animation reaches its end.
using System.Collections.Generic;
using System.Globalization;

namespace Spine
{
    /// <summary>
    /// Animation state driven by durations alone; unlike Spine, no skeleton is posed.
    /// </summary>
    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
        public string Name { get; private set; }
        public float Duration { get; private set; }
    }

    public class SkeletonData
    {
        readonly List<Animation> _animations = new List<Animation>();
        // "名字:时长,名字:时长"
        public SkeletonData(string animations)
        {
            foreach (string a in (animations ?? string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] p = a.Split(':');
                _animations.Add(new Animation(p[0].Trim(), float.Parse(p[1], CultureInfo.InvariantCulture)));
            }
        }
        public Animation FindAnimation(string name) { return _animations.Find(a => a.Name == name); }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float TrackTime { get; internal set; }
        internal float _delay;
        internal TrackEntry _next;
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class AnimationState
    {
        readonly List<TrackEntry> _tracks = new List<TrackEntry>();
        public event TrackEntryDelegate Complete;

        public List<TrackEntry> Tracks { get { return _tracks; } }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            var e = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
            while (_tracks.Count <= trackIndex) _tracks.Add(null);
            _tracks[trackIndex] = e;
            return e;
        }
        // 排在该轨道最后一个之后, delay 秒后开始
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            // The delay here starts counting only once the previous entry has ended, whereas Spine
            // counts it from that entry's start and treats a delay of zero or less as relative to
            // its duration.
            TrackEntry last = trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
            if (last == null)
            {
                TrackEntry first = SetAnimation(trackIndex, animation, loop);
                first._delay = delay;
                return first;
            }
            while (last._next != null) last = last._next;
            last._next = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop, _delay = delay };
            return last._next;
        }
        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < _tracks.Count) _tracks[trackIndex] = null;
        }

        public void Update(float delta)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                TrackEntry e = _tracks[i];
                if (e == null) continue;
                float dt = delta;
                if (e._delay > 0)
                {
                    e._delay -= dt;
                    if (e._delay > 0) continue;
                    dt = -e._delay;
                    e._delay = 0;
                }
                float d = e.Animation.Duration;
                float before = e.TrackTime;
                e.TrackTime += dt;
                if (d <= 0 || dt <= 0) continue;
                // 每走完一遍触发一次
                int loops = (int)(e.TrackTime / d) - (int)(before / d);
                if (!e.Loop) loops = before < d && e.TrackTime >= d ? 1 : 0;
                for (int n = 0; n < loops; n++) Complete?.Invoke(e);
                // A looping entry is never followed by its queued entry here, unlike Spine, where
                // the queued entry starts once its delay has passed.
                if (!e.Loop && e.TrackTime >= d && e._next != null) _tracks[i] = e._next;
            }
        }
    }
}
