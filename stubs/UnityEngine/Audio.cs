// Stand-in for Unity's AudioSource and AudioListener: data holders that play nothing. A source counts as playing
// from Play until its clip's length has passed (unscaled time), or until Stop; a looping one until Stop.
namespace UnityEngine
{
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        float startedAt = -1f;

        public bool isPlaying
        {
            get
            {
                return startedAt >= 0f && clip != null && isActiveAndEnabled
                    && (loop || Time.unscaledTime - startedAt < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f));
            }
        }
        public void Play() { startedAt = Time.unscaledTime; }
        public void Stop() { startedAt = -1f; }
    }

    public partial class AudioListener : Behaviour { }
}
