// Stands in for the engine's audio (AudioSource, AudioClip): nothing is heard, a source prints what
// it plays and at which volume, and a volume change while it plays.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private float volumeValue = 1f;

        /// <summary>
        /// isPlaying stays true here until Stop is called, even for a clip without loop; in Unity
        /// it turns false once a non-looping clip has finished.
        /// </summary>
        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return volumeValue; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v != volumeValue && isPlaying) {
                    Console.WriteLine("audio: " + clip.name + " volume " + Format(v));
                }
                volumeValue = v;
            }
        }

        public void Play()
        {
            if (clip == null) {
                return;
            }
            isPlaying = true;
            Console.WriteLine("audio: play " + clip.name + (loop ? " (loop)" : "") + " at volume " + Format(volumeValue));
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip sound)
        {
            PlayOneShot(sound, 1f);
        }

        public void PlayOneShot(AudioClip sound, float volumeScale)
        {
            if (sound != null) {
                Console.WriteLine("audio: play " + sound.name + " at volume " + Format(volumeValue * volumeScale));
            }
        }

        private static string Format(float v)
        {
            return v.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
