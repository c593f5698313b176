using UnityEngine;

public class enmRotate : MonoBehaviour {

    public float rot;
	
	// Update is called once per frame
	void Update () 
    {
        // rot is in degrees per second, so the spin does not depend on frame rate.
        transform.Rotate(0, 0, rot * Time.deltaTime);
	}
}
