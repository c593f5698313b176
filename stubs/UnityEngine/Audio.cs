// Stand-in for the Unity engine (UnityEngine): mono clips, sources that play them as game time
// passes, and a microphone that records what the host hands it. Not Unity's code.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float[] data;
        public int frequency { get; private set; }
        public int samples => data.Length;

        // A blank mono clip.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, data = new float[lengthSamples], frequency = frequency };
        }
    }

    // Plays on in unscaled time, also while Time.timeScale is 0.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        private double position;

        public void Play()
        {
            position = 0;
            isPlaying = clip != null;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            position += dt * clip.frequency;
            if (position < clip.samples) return;
            if (loop) position %= clip.samples;
            else isPlaying = false;
        }

        // The samples of the clip just before the play position.
        public void GetOutputData(float[] samples, int channel)
        {
            int end = (int)position;
            for (int i = 0; i < samples.Length; i++)
            {
                int k = end - samples.Length + i;
                if (loop) k = (k % clip.samples + clip.samples) % clip.samples;
                samples[i] = isPlaying && k >= 0 && k < clip.samples ? clip.data[k] : 0;
            }
        }
    }

    public static class Microphone
    {
        private static AudioClip recording;
        private static bool looping;
        private static double start;
        private static int written;
        private static float[] input = new float[0];
        private static int inputRate = 1;
        private static double inputStart;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (Engine.noMic) return recording = null;
            recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            looping = loop;
            // The device hands over its first 256 samples at once, so GetPosition is above 0 at once.
            start = Engine.realTime - 256.0 / frequency;
            written = 0;
            Record();
            return recording;
        }

        public static void End(string deviceName)
        {
            recording = null;
        }

        public static bool IsRecording(string deviceName)
        {
            return recording != null;
        }

        public static int GetPosition(string deviceName)
        {
            return recording == null ? 0 : written % recording.samples;
        }

        internal static void Hear(float[] samples, int frequency)
        {
            input = samples;
            inputRate = frequency;
            inputStart = Engine.realTime;
        }

        // Fills the clip up to the present from the input, silence outside it.
        internal static void Record()
        {
            if (recording == null) return;
            int upTo = (int)((Engine.realTime - start) * recording.frequency);
            if (!looping) upTo = Math.Min(upTo, recording.samples);
            for (; written < upTo; written++)
            {
                int k = (int)((start + (double)written / recording.frequency - inputStart) * inputRate);
                recording.data[written % recording.samples] = k >= 0 && k < input.Length ? input[k] : 0;
            }
        }
    }
}
