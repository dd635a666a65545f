// Stand-in for the Spine runtime (namespace Spine): the skeleton's skin and each track's animation are recorded (stubs/Spine).
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class Skeleton
    {
        public Skin Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            // Any skin name is accepted; Spine throws for a name its skeleton data lacks.
            Skin = skinName == null ? null : new Skin(skinName);
        }
    }

    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return tracks[trackIndex] = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }
    }
}
