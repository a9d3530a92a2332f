// Stand-in for the Spine runtime (Spine, Spine.Unity): skeleton data that names its animations
// and a skeleton graphic that plays one of them. Nothing is drawn.
using System;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public void SetSlotsToSetupPose() { }
    }

    public class AnimationState
    {
        internal Unity.SkeletonDataAsset data;

        public string current;

        // As Spine does, an animation that the data lacks is an error.
        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (!data.animations.Contains(animationName)) throw new ArgumentException("Animation not found: " + animationName);
            current = animationName;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object
    {
        public string[] animations;
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        public Skeleton Skeleton { get; private set; }

        public AnimationState AnimationState { get; private set; }

        public void Initialize(bool overwrite)
        {
            Skeleton = new Skeleton();
            AnimationState = new AnimationState { data = skeletonDataAsset };
        }
    }
}
