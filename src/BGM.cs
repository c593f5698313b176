/*
 * Plays background music: while the saved level is below 1 it loops a single clip, and from level
 * 1 on it plays the songs array in order, wrapping at the end. It saves the next index under
 * LAST_SONG so a later run resumes there. Update starts the next song whenever playback stops in
 * playlist mode. FadeOut, FadeIn and checkPlayNext are private and are reached by name through
 * SendMessage from the game controller.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(AudioSource))]
public class BGM : MonoBehaviour {

    private AudioSource aPlayer;
    public AudioClip[] songs;
    private int currentSong;
    public AudioClip nmbgm;
    /// <summary>
    /// True only in playlist mode; Update checks it so the looping single clip is never replaced by
    /// a playlist song.
    /// </summary>
    private bool kpop;

	void Start () 
    {
        aPlayer = gameObject.GetComponent<AudioSource>();
        int lStage = myComm.getIntFromPref(myComm.saveLevel, 0, false);
        if (lStage < 1)
        {
            aPlayer.clip = nmbgm;
            aPlayer.loop = true;
            aPlayer.Play();
            kpop = false;
        }
        else
        {
            currentSong = myComm.getIntFromPref("LAST_SONG", 0, true);
            playNext();
            kpop = true;
        }
	}

    private void playNext()
    {
        // The saved value can equal the array length after the last song, so it wraps here; with 3
        // songs, a stored 3 plays songs[0].
        if (currentSong >= songs.Length)
        {
            currentSong = 0;
        }

        

        aPlayer.clip = songs[currentSong];
        aPlayer.Play();

        // Saves the index of the song after this one, not the one now playing.
        currentSong++;
        PlayerPrefs.SetInt("LAST_SONG", currentSong);
    }

    private void FadeOut(float dura)
    {
        aPlayer.DOFade(0, dura);
    }

    private void FadeIn(float dura)
    {
        aPlayer.DOFade(1, dura);
    }

    /// <summary>
    /// Switches to playlist mode and restores the volume lowered by FadeOut.
    /// </summary>
    private void checkPlayNext()
    {
        currentSong = myComm.getIntFromPref("LAST_SONG", 0, true);
        playNext();
        kpop = true;
        FadeIn(1);
    }

	void Update () 
    {
        if(!aPlayer.isPlaying && kpop)
        {
            playNext();
        }
	}
}
