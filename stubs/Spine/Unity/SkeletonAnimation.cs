// Stand-in for the Spine runtime's Spine.Unity.SkeletonAnimation: holds an AnimationState and advances it each frame.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state;

        public string AnimationName
        {
            get { TrackEntry entry = state == null ? null : state.GetCurrent(0); return entry == null ? null : entry.name; }
        }

        public void Initialize(bool overwrite)
        {
            if (state == null || overwrite) state = new Spine.AnimationState();
        }

        void Awake() { Initialize(false); }

        void Update() { state.Update(Time.deltaTime); }
    }
}
