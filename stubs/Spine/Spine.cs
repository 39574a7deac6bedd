// Stand-in for the Spine runtime (Spine, Spine.Unity): a SkeletonGraphic whose AnimationState keeps
// the animation set on each track, and whose Skeleton keeps the skin set on it.
using System.Collections.Generic;

namespace Spine
{
    public sealed class Animation
    {
        public string Name { get; internal set; }
    }

    public sealed class TrackEntry
    {
        public Animation Animation { get; internal set; }
    }

    public sealed class AnimationState
    {
        private Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { Animation = new Animation { Name = animationName } };
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            m_Tracks.TryGetValue(trackIndex, out TrackEntry entry);
            return entry;
        }
    }

    public sealed class Skeleton
    {
        public string SkinName { get; private set; }

        public void SetSkin(string skinName)
        {
            SkinName = skinName;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.UI.Graphic
    {
        public AnimationState AnimationState { get; } = new AnimationState();
        public Skeleton Skeleton { get; } = new Skeleton();
    }
}
