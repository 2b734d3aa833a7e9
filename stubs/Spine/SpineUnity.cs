// Stand-in for the Spine Unity runtime (Spine.Unity, Spine.Unity.Modules): skeleton components that build a Skeleton and
// an AnimationState from their SkeletonDataAsset and advance it each frame by Time.deltaTime x timeScale. Nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    // Skeleton data: the animations (name, duration, timed events) and the skin names, loaded as an asset (README.md).
    public class SkeletonDataAsset : ScriptableObject
    {
        public AnimationData[] animations;
        public string[] skins;

        [Serializable]
        public class AnimationData
        {
            public string name;
            public float duration;
            public EventKey[] events;
        }

        [Serializable]
        public class EventKey
        {
            public string name;
            public float time;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        [NonSerialized] public Skeleton skeleton;

        void Awake() { Initialize(); }

        internal virtual void Initialize()
        {
            if (skeletonDataAsset == null)
            {
                Debug.LogError("Missing SkeletonData asset.");
                return;
            }
            skeleton = new Skeleton(skeletonDataAsset, initialSkinName);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized] public AnimationState state;
        public float timeScale = 1f;

        // The animation playing on track 0, or null.
        public string AnimationName { get { return state == null ? null : state.CurrentName(0); } }

        internal override void Initialize()
        {
            base.Initialize();
            if (skeleton != null) state = new AnimationState(skeletonDataAsset);
        }

        void Update()
        {
            if (state != null) state.Update(Time.deltaTime * timeScale);
        }
    }

    public class SkeletonGraphic : Graphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public float timeScale = 1f;

        public Skeleton Skeleton { get; private set; }
        public AnimationState AnimationState { get; private set; }

        void Awake()
        {
            if (skeletonDataAsset == null)
            {
                Debug.LogError("Missing SkeletonData asset.");
                return;
            }
            Skeleton = new Skeleton(skeletonDataAsset, initialSkinName);
            AnimationState = new AnimationState(skeletonDataAsset);
        }

        void Update()
        {
            if (AnimationState != null) AnimationState.Update(Time.deltaTime * timeScale);
        }
    }
}

namespace Spine.Unity.Modules
{
    // Draws fading copies of the skeleton while enabled; here it only holds the switch.
    public class SkeletonGhost : MonoBehaviour
    {
        public bool ghostingEnabled = true;
    }
}
