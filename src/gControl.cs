/*
 * Runs the game's state machine through menu, idol picking, playing, pause and over, showing the
 * matching UI panels. Other scripts call it to report wins, failures and finished setup. A round
 * starts only after both microphone calibration and level setup have reported done, in either
 * order. Ending a round fades the music, plays a win or lose sound and calls
 * myComm.onCompleteLevel on a win. Once the saved level is at least 1, a banner ad is shown at the
 * end of a round, with every fourth showing delayed. Escape acts as back: it quits from the menu,
 * pauses during play, leaves picking and reloads after a round ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class gControl : MonoBehaviour {

    public enum GSTATE
    {
        Starting,
        Picking,
        Playing,
        Pause,
        Over
    }

    public GSTATE stateOfGame;
    public GameObject _MainMenu;
    public GameObject _ChooseIdol;
    public GameObject _Loading;
    public GameObject _Pause;
    public GameObject _YouWin;
    public GameObject _YouLose;
    public GameObject _BGM;
    public GameObject flyControl;
    public GameObject _theCam;
    public GameObject _btPause;
    public GameObject bbImage;

    public LevelSetUp lvlSetUp;
    private bool cplSound;
    private bool cplRound;
    private int currentLevel;
    public AudioClip[] sfx;
    public Text txtLevel;
    private bool canshowBanner;
    public GameObject _ADS;

    void Start()
    {
        Time.timeScale = 1;
        // Used for the level label and the ad check; onNext reads the saved value again after a
        // win.
        currentLevel = myComm.getIntFromPref(myComm.saveLevel, 0, true);
        txtLevel.text = "level " + (currentLevel + 1).ToString();
        if(currentLevel >= 1)
        {
            canshowBanner = true;
            _ADS.SetActive(true);
        }

        // FlyControl stays off until stTheGame, so no lift is applied while the menus are shown.
        flyControl.GetComponent<FlyControl>().enabled = false;

        stateOfGame = GSTATE.Starting;
        hideAll();
        _MainMenu.GetComponent<CanvasGroup>().alpha = 0;
        _MainMenu.SetActive(true);
        _MainMenu.GetComponent<CanvasGroup>().DOFade(1, 1.5f);
        // Noise calibration begins while the menu is still showing, before any letsStart call.
        flyControl.GetComponent<MicrophoneInput>().SetUp();
    }

    private void hideAll()
    {
        _MainMenu.SetActive(false);
        _ChooseIdol.SetActive(false);
        _btPause.SetActive(false);
        _Loading.SetActive(false);
        _Pause.SetActive(false);
        _YouWin.SetActive(false);
        _YouWin.GetComponent<CanvasGroup>().alpha = 0;
        _YouLose.SetActive(false);
        _YouLose.GetComponent<CanvasGroup>().alpha = 0;
    }

    public void openChooseIdol()
    {
        hideAll();
        stateOfGame = GSTATE.Picking;
        _ChooseIdol.SetActive(true);
    }

    public void onFighting()
    {
        // Without a saved idol choice, the picker opens instead of the round.
        if (PlayerPrefs.HasKey(myComm.idolPick) == false)
        {
            openChooseIdol();
        }
        else
        {
            // letsStart and callSetUp each lead to one of the two completion calls below, and the
            // round begins when the second one arrives.
            flyControl.GetComponent<MicrophoneInput>().letsStart();
            _MainMenu.SetActive(false);
            _ChooseIdol.SetActive(false);
            _Loading.SetActive(true);
            _BGM.SetActive(true);
            _ChooseIdol.GetComponent<pickIdol>().setIdol();
            lvlSetUp.callSetUp(currentLevel);
        }
    }

    public void onSoundcheckComplete()
    {
        // Both flags must be set, so whichever of these two calls comes second starts the round.
        cplSound = true;
        if(cplRound == true)
        {
            stTheGame();
        }
    }

    public void onSetUpLevelComplete()
    {
        cplRound = true;
        if(cplSound == true)
        {
            stTheGame();
        }
    }

    private void stTheGame()
    {
        flyControl.GetComponent<FlyControl>().enabled = true;

        stateOfGame = GSTATE.Playing;

        _Loading.SetActive(false);
        _btPause.SetActive(true);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(stateOfGame == GSTATE.Starting)
            {
                Microphone.End(null);
                Application.Quit();
            }
            else if(stateOfGame == GSTATE.Playing)
            {
                onPause();
            }
            else if(stateOfGame == GSTATE.Picking)
            {
                hideAll();
                _MainMenu.SetActive(true);
                stateOfGame = GSTATE.Starting;
            }
            else if(stateOfGame == GSTATE.Over)
            {
                if (canshowBanner)
                {
                    _ADS.GetComponent<adBanner>().onHide();
                }

                // Reloads the current scene, which restarts every script from its Start.
                Application.LoadLevel(Application.loadedLevel);
            }
        }
    }

    public void onPause()
    {
        stateOfGame = GSTATE.Pause;
        // A time scale of 0 freezes physics and any wait that runs on scaled time.
        Time.timeScale = 0;
        _Pause.SetActive(true);
        _btPause.SetActive(false);
    }

    public void OnResume()
    {
        stateOfGame = GSTATE.Playing;
        Time.timeScale = 1;
        _Pause.SetActive(false);
        _btPause.SetActive(true);
    }

    public void onFail()
    {
        // Only the first win or fail of a round is acted on, because onOver leaves the Playing
        // state.
        if(stateOfGame == GSTATE.Playing)
        {
            onOver(false);
        }
        
    }
    public void onWin()
    {
        if(stateOfGame == GSTATE.Playing)
        {
            onOver(true);
        }
        
    }

    private void onOver(bool win)
    {
        stateOfGame = GSTATE.Over;
        // Cleared so the next level's setup must report before play starts again; the sound flag
        // stays set from calibration, so the setup report alone then starts the round.
        cplRound = false;

        // SendMessage reaches the private FadeOut on the BGM object by name.
        _BGM.SendMessage("FadeOut", 1f);

        if (win == true)
        {
            myComm.onCompleteLevel();
            GetComponent<AudioSource>().clip = sfx[0];
            _YouWin.SetActive(true);
            _YouWin.GetComponent<CanvasGroup>().DOFade(1, 1);
            lvlSetUp.callOnOver();
        }
        else
        {
            GetComponent<AudioSource>().clip = sfx[1];
            _YouLose.SetActive(true);
            _YouLose.GetComponent<CanvasGroup>().DOFade(1, 1);
            bbImage.SetActive(false);
        }

        GetComponent<AudioSource>().DOFade(1, 0.6f);
        GetComponent<AudioSource>().Play();

        _btPause.SetActive(false);

        if (canshowBanner)
        {
            // Counts 4, 8 and 12 take the centered, delayed path; counts 0 to 3 and the others
            // show the banner at once, with the panels raised by 80.
            int adShowCount = myComm.getIntFromPref("ADS_COUNT", 0, true);
            if (adShowCount > 0 && adShowCount % 4 == 0)
            {
                _YouLose.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                _YouWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

                // trickyShow raises the panels and shows the banner 1.8 s later.
                Invoke("trickyShow", 1.8f);
            }
            else
            {
                _YouLose.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 80);
                _YouWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 80);

                //show banner
                _ADS.GetComponent<adBanner>().callShow();
            }

            // The counter advances at the end of every round while ads are enabled, whether won or
            // lost.
            adShowCount++;
            PlayerPrefs.SetInt("ADS_COUNT", adShowCount);
        }
    }

    void trickyShow()
    {
        _YouLose.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 80);
        _YouWin.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 80);

        //show banner
        _ADS.GetComponent<adBanner>().callShow();
    }

    public void onRetry()
    {
        if (canshowBanner)
        {
            _ADS.GetComponent<adBanner>().onHide();
            _ADS.GetComponent<adBanner>().creatNew();
        }

        bbImage.SetActive(true);
        lvlSetUp.onReplay();
        _BGM.SendMessage("FadeIn", 1f);

        // Retry keeps the same level and its enemies, so no setup report is awaited and play
        // resumes at once.
        stateOfGame = GSTATE.Playing;
        StartCoroutine(fadeCanvasGroup(_YouLose, 0, 0.6f));
        _theCam.transform.DOMove(new Vector3(0, 0, -20), 0.6f);
    }

    public void onNext()
    {
        if (canshowBanner)
        {
            _ADS.GetComponent<adBanner>().onHide();
            _ADS.GetComponent<adBanner>().creatNew();
        }

        // Read again from the saved value after the win rather than incremented here.
        currentLevel = myComm.getIntFromPref(myComm.saveLevel, 0, false);
        _Loading.SetActive(true);
        lvlSetUp.callSetUp(currentLevel);
        // Resumes the playlist from the saved song and fades the volume back in.
        _BGM.SendMessage("checkPlayNext");
        StartCoroutine(fadeCanvasGroup(_YouWin, 0, 0.6f));
        _theCam.transform.DOMove(new Vector3(0, 0, -20), 0.6f);
    }

    IEnumerator fadeCanvasGroup(GameObject oj, float tg, float dura)
    {
        oj.GetComponent<CanvasGroup>().DOFade(tg, dura);
        yield return new WaitForSeconds(dura);
        // After the fade time, the object is deactivated only when fading to zero or below.
        if(tg <= 0)
        {
            oj.SetActive(false);
        }
        else
        {
            oj.SetActive(true);
        }
    }
}
