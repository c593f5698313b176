/*
 * Records the default microphone into a looping, muted AudioSource and measures background noise
 * during a calibration window. While the game is playing it reports loudness above that noise.
 * SetUp starts calibration, and letsStart signals that the player wants to begin, which cuts
 * sampling down to the minimum window. The controller's onSoundcheckComplete runs when calibration
 * ends, or right away if letsStart is called after it has ended. Loudness is the mean absolute
 * value of 256 output samples, scaled by 100, minus the noise level.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MicrophoneInput : MonoBehaviour {

    public float loudness;
    float sensitivity = 100;
    private AudioSource mcPlayer;
    List<float> noiseSamples = new List<float>();

    public gControl gct;

    bool preparingComplete;
    bool checkingNoise;
    bool callStart;
    float maxPrepareTime;
    float minPrepareTime;
    float theNoise;


    void Awake()
    {
        mcPlayer = GetComponent<AudioSource>();
        // Loops a 10-second buffer at 44100 Hz; null selects the default device.
        mcPlayer.clip = Microphone.Start(null, true, 10, 44100);
        mcPlayer.loop = true;
        // Muted so the microphone is not played back through the speakers.
        mcPlayer.mute = true;
        // Waits until recording has begun, so playback does not start on an empty clip; with no
        // microphone, or no permission to use it, nothing records and there is no wait.
        while (Microphone.IsRecording(null) && Microphone.GetPosition(null) <= 0) { }
        mcPlayer.Play();
    }

    public void SetUp()
    {
        while (Microphone.IsRecording(null) && Microphone.GetPosition(null) <= 0) { }
        preparingComplete = false;
        noiseSamples = new List<float>();
        // Calibration samples for at least 2.5 s and at most 6 s from now.
        minPrepareTime = Time.time + 2.5f;
        maxPrepareTime = Time.time + 6;
        checkingNoise = true;

    }

    public void letsStart()
    {
        if (preparingComplete == true)
        {
            gct.onSoundcheckComplete();
        }
        else
        {
            callStart = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (checkingNoise && preparingComplete == false && mcPlayer.isPlaying)
        {
            // Without a start request, sampling runs to the 6 s limit; once one arrives, it stops
            // at the 2.5 s minimum.
            if (callStart == false)
            {
                if (Time.time < maxPrepareTime)
                {
                    noiseSamples.Add(GetAveragedVolume());
                }
                else
                {
                    calcuTheNoise();
                }
            }
            else
            {
                if (Time.time < minPrepareTime)
                {
                    noiseSamples.Add(GetAveragedVolume());
                }
                else
                {
                    calcuTheNoise();
                }
            }
        }

        if (gct.stateOfGame == gControl.GSTATE.Playing)
        {
            // Updated only during Playing, so the value stays as it was while paused or over.
            loudness = GetAveragedVolume() - theNoise;
        }
    }

    private void calcuTheNoise()
    {
        preparingComplete = true;
        checkingNoise = false;
        callStart = false;

        float total = 0;
        // The first sample is skipped: samples 5, 2 and 4 give (2 + 4) / 2 = 3.
        for (int i = 1; i < noiseSamples.Count; i++)
        {
            total += noiseSamples[i];
        }

        theNoise = total / (noiseSamples.Count - 1);

        gct.onSoundcheckComplete();

        Debug.Log("theNoise = " + theNoise.ToString());
    }

    float GetAveragedVolume()
    {
        float[] data = new float[256];
        float a = 0;
        mcPlayer.GetOutputData(data, 0);
        foreach (float s in data)
        {
            a += Mathf.Abs(s);
        }

        // A mean absolute sample of 0.05 gives 0.05 * 100 = 5.
        return a / 256 * sensitivity;
    }
}
