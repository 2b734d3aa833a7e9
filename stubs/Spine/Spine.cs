// Stand-in for the Spine runtime (namespace Spine): a skeleton's skin and the animation state that plays the
// animations of a SkeletonDataAsset, firing Start, Event and Complete as the time passes.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;

namespace Spine
{
    public class Skeleton
    {
        readonly SkeletonDataAsset data;

        internal Skeleton(SkeletonDataAsset data, string initialSkinName)
        {
            this.data = data;
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") SetSkin(initialSkinName);
        }

        // The stand-in draws nothing, so a skin only has to exist.
        public void SetSkin(string skinName)
        {
            if (data.skins == null || !data.skins.Contains(skinName)) throw new ArgumentException("Skin not found: " + skinName, "skinName");
        }

        // The stand-in holds no slots or attachments, so there is no pose to reset.
        public void SetSlotsToSetupPose()
        {
        }
    }

    public class EventData
    {
        internal EventData(string name) { Name = name; }

        public string Name { get; private set; }
    }

    public class Event
    {
        internal Event(EventData data) { Data = data; }

        public EventData Data { get; private set; }
    }

    public class TrackEntry
    {
        internal SkeletonDataAsset.AnimationData animation;
        internal bool loop, started;
        internal float trackTime;

        public override string ToString() { return animation.name; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start, Complete;
        public event TrackEntryEventDelegate Event;

        readonly SkeletonDataAsset data;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        internal AnimationState(SkeletonDataAsset data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var animation = data.animations == null ? null : data.animations.FirstOrDefault(a => a.name == animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            var entry = new TrackEntry { animation = animation, loop = loop };
            tracks[trackIndex] = entry;
            if (Start != null) Start(entry);
            return entry;
        }

        internal string CurrentName(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry.animation.name : null;
        }

        // Moves every track on by delta seconds: events whose time is passed fire, and Complete at the end of each loop.
        internal void Update(float delta)
        {
            foreach (var entry in tracks.Values.ToArray())
            {
                float duration = entry.animation.duration, before = entry.trackTime, after = before + delta;
                entry.trackTime = after;
                float from = entry.started ? before : -1f;
                entry.started = true;
                if (!entry.loop || duration <= 0f)
                {
                    Fire(entry, from, Math.Min(after, duration));
                    if ((from < 0f || before < duration) && after >= duration && Complete != null && tracks.ContainsValue(entry)) Complete(entry);
                    continue;
                }
                long first = (long)Math.Floor(Math.Max(before, 0f) / duration), last = (long)Math.Floor(after / duration);
                for (long i = first; i <= last && tracks.ContainsValue(entry); i++)
                {
                    Fire(entry, i == first ? from - i * duration : -1f, i == last ? after - i * duration : duration);
                    if (i < last && Complete != null) Complete(entry);
                }
            }
        }

        // Events with from < time <= to.
        void Fire(TrackEntry entry, float from, float to)
        {
            if (entry.animation.events == null) return;
            foreach (var e in entry.animation.events)
            {
                if (e.time <= from || e.time > to) continue;
                if (!tracks.ContainsValue(entry)) return;
                // Each fired event gets a new EventData. In the Spine runtime, an event's Data is
                // the one EventData shared from the skeleton data. So here, two firings of the
                // same event carry different Data objects and match only by Name.
                if (Event != null) Event(entry, new Event(new EventData(e.name)));
            }
        }
    }
}
