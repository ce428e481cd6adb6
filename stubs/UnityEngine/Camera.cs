// Stand-in for Unity's Camera and Screen: a camera is a data holder that renders nothing; the screen is a fixed 1280x720.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;

        public Camera() { all.Add(this); }

        /// <summary>The first enabled, active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                return all.FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }
    }

    public static partial class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
}
