// Stand-in for the Spine Unity components (namespace Spine.Unity) (stubs/Spine).
using System;
using UnityEngine;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : PropertyAttribute { }

    public class SkeletonRenderer : MonoBehaviour
    {
        public string initialSkinName;
        Skeleton skeleton;
        AnimationState state;

        public Skeleton Skeleton
        {
            get
            {
                // Made lazily on first read with no skeleton data, while Spine builds it from the
                // data asset.
                if (skeleton == null)
                {
                    skeleton = new Skeleton();
                    if (!string.IsNullOrEmpty(initialSkinName)) skeleton.SetSkin(initialSkinName);
                }
                return skeleton;
            }
        }

        public AnimationState AnimationState { get { return state ?? (state = new AnimationState()); } }
    }

    public class SkeletonAnimation : SkeletonRenderer { }

    public class SkeletonGraphic : SkeletonRenderer
    {
        public bool freeze;
    }
}
