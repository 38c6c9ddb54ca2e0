// Stand-in for UnityEngine's AudioSource and AudioClip (engine stand-in; no real engine here): "plays" for its clip's length.
namespace UnityEngine;

public sealed class AudioClip : Object
{
    int samples, frequency;
    public float length => frequency > 0 ? (float)samples / frequency : 0f;
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
        new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
}

public sealed class AudioSource : Behaviour
{
    bool playing;
    double start;

    public AudioClip clip { get; set; }
    public bool loop { get; set; }
    public bool playOnAwake { get; set; } = true;
    public bool isPlaying => live && playing && clip != null && (loop || Time.timeAsDouble < start + clip.length);

    internal override void OnLive(bool on)
    {
        if (on && playOnAwake && clip != null && !playing) Play();
        if (!on) Stop();
    }
    public void Play() { playing = true; start = Time.timeAsDouble; }
    public void PlayDelayed(float delay) { Play(); start += delay; }
    public void Stop() => playing = false;
}
