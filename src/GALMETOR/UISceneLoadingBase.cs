/*
 * Base component for loading screens; UpdateLoadingUI receives progress and does nothing unless
 * overridden.
 */
using UnityEngine;

namespace GALMETOR
{
    public class UISceneLoadingBase : MonoBehaviour
    {
        public virtual void UpdateLoadingUI(float progress)
        {

        }
    }
}
