// Stand-in for the Spine runtime's SkeletonGraphic: a UI graphic that keeps the animation tracks it is told to play and draws nothing.
using System.Collections.Generic;
using UnityEngine.UI;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }

        public Animation(string name)
        {
            Name = name;
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; }
        public bool Loop { get; set; }

        public TrackEntry(string animationName, bool loop)
        {
            Animation = new Animation(animationName);
            Loop = loop;
        }
    }

    /// <summary>
    /// The current entry of each track. Animations have no length here, so an added entry takes its track at once,
    /// as if the one before had ended.
    /// </summary>
    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return _tracks[trackIndex] = new TrackEntry(animationName, loop);
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return SetAnimation(trackIndex, animationName, loop);
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return _tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : Graphic
    {
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }
}
