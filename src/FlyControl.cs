/*
 * Turns microphone loudness into lift for the bubble during play. On level 0 it shows a tutorial
 * hint that fades out at the first loud enough input. Each physics step above the threshold resets
 * the bubble's velocity to a fixed upward value, then adds a force scaled by loudness and a small
 * random spin. Falling below y = -5.5 freezes the bubble and reports a failure to the game
 * controller.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FlyControl : MonoBehaviour {

    public float minLoud = 10;
    public float minForce = 0.8f;
    public GameObject theBubble;
    public GameObject _tuto;

    private MicrophoneInput mInput;
    public float minVelo;
    private Vector2 sVelo;
    public gControl gct;
    private int currentLevel;
    private bool hidedTuTo;
    public float graForce = -2;

    void Awake()
    {
        mInput = GetComponent<MicrophoneInput>();
        // minVelo is read here, so it must be set before Awake; the same value is also used as the
        // angular velocity below.
        sVelo = new Vector2(0, minVelo);
        // Changes gravity for the whole 2D physics world, not just the bubble.
        Physics2D.gravity = new Vector2(0, graForce);
    }

    void Start()
    {
        currentLevel = myComm.getIntFromPref(myComm.saveLevel, 0, false);
        if (currentLevel == 0)
        {
            _tuto.SetActive(true);
            _tuto.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
            hidedTuTo = false;
        }

            
    }

    void FixedUpdate()
    {
        if(gct.stateOfGame == gControl.GSTATE.Playing)
        {
            if(mInput.loudness >= minLoud)
            {
                theBubble.GetComponent<Rigidbody2D>().isKinematic = false;
                // Velocity is overwritten on each qualifying step, so speed does not build up
                // across frames beyond this base value plus the force below.
                theBubble.GetComponent<Rigidbody2D>().velocity = sVelo;
                theBubble.GetComponent<Rigidbody2D>().angularVelocity = minVelo;
                // With minForce 0.8 and loudness 5 the force is 0.8 + 10 = 10.8.
                float upF = minForce + (mInput.loudness * 2);
                theBubble.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, upF));
                float xr = Random.Range(-0.5f, 0.5f);
                theBubble.GetComponent<Rigidbody2D>().AddTorque(xr);

                if(currentLevel == 0 && hidedTuTo == false)
                {
                    _tuto.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
                    hidedTuTo = true;
                }
            }
        }

        // Checked in every state, not only Playing; onFail ignores calls made outside Playing.
        if (theBubble.transform.position.y <= -5.5f)
        {
            theBubble.GetComponent<Rigidbody2D>().isKinematic = true;
            gct.onFail();
        }

    }


}
