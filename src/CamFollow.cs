/*
 * While a round is playing, keeps the camera 1 unit below the followed object's height once that
 * object has risen to y = 1, so this never moves the camera below y = 0.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour {
    public GameObject seed;
    public gControl gct;

    void Update()
    {
        if(gct.stateOfGame == gControl.GSTATE.Playing)
        {
            if (seed.transform.position.y >= 1)
            {
                transform.position = new Vector3(0, seed.transform.position.y - 1, -20);
            }
        }

        
    }
}
