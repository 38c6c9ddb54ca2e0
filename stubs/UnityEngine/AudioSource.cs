// Stand-in for UnityEngine's AudioSource (engine stand-in; no real engine here): "plays" for its clip's length.
using System;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool playing, paused;
        double start, oneShotEnd, pausedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float time { get { return playing ? (float)Math.Max(0, (paused ? pausedAt : Time.timeAsDouble) - start) : 0f; } }

        double Length { get { return clip == null ? 0 : clip.length / Math.Max(0.01, Math.Abs(pitch)); } }
        public bool isPlaying
        {
            get
            {
                if (!live || paused) return false;
                double now = Time.timeAsDouble;
                if (now < oneShotEnd) return true;
                return playing && clip != null && (loop || now < start + Length);
            }
        }

        internal override void OnLive(bool on)
        {
            if (on && playOnAwake && clip != null && !playing) Play();
            if (!on) Stop();
        }

        public void Play() { playing = true; paused = false; start = Time.timeAsDouble; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); start += delay; }
        public void PlayScheduled(double time) { Play(); }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) oneShotEnd = Math.Max(oneShotEnd, Time.timeAsDouble + clip.length);
        }
        public void Stop() { playing = false; paused = false; oneShotEnd = 0; }
        public void Pause() { if (!paused) { paused = true; pausedAt = Time.timeAsDouble; } }
        public void UnPause() { if (paused) { paused = false; start += Time.timeAsDouble - pausedAt; } }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }
}
