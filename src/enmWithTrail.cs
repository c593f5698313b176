/*
 * Shuttles an enemy between its start position and its mirror across x = 0, turning it 270 degrees
 * on each trip. Trail objects follow the same move and turn, each starting half a second after the
 * one before. After the last trail starts, it waits coolDownTime and then heads the other way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class enmWithTrail : MonoBehaviour {

    private Vector3 ps0;
    private Vector3 ps1;
    public float coolDownTime;
    public float speed;

    public GameObject[] myTrails;

	// Use this for initialization
	void Start () 
    {
        ps0 = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        ps1 = new Vector3(-transform.position.x, transform.position.y, transform.position.z);
        changePosition();
	}

    void changePosition()
    {
        // Heads to the mirror point only when the x is exactly the start x, and otherwise heads
        // back to the start; the first call runs with the object at ps0.
        if(transform.position.x == ps0.x)
        {
            StartCoroutine(letsMove(ps1));
        }
        else
        {
            StartCoroutine(letsMove(ps0));
        }
    }

    IEnumerator letsMove(Vector3 ep)
    {
        
        transform.DOMove(ep, speed);
        Vector3 currentAngle = transform.rotation.eulerAngles;
        currentAngle.z += 270;
        transform.DORotate(currentAngle, speed, RotateMode.Fast);

        if(myTrails.Length > 0)
        {
            
            for(int i = 0; i < myTrails.Length; i++)
            {
                // Each trail starts half a second after the previous one, so with 3 trails the
                // last starts 1.5 s after the leader.
                yield return new WaitForSeconds(0.5f);
                myTrails[i].transform.DOMove(ep, speed);
                myTrails[i].transform.DORotate(currentAngle, speed, RotateMode.Fast);
            }
        }

        // The wait is counted from when the last trail starts, not from when the leader's move
        // ends.
        yield return new WaitForSeconds(coolDownTime);

        changePosition();
    }
}
