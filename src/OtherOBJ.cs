/*
 * Marks a trigger as the level's target or as an enemy and reacts when the object named Bubble
 * enters it. The target reports a win. An enemy stops the bubble, knocks it downward with a spin
 * away from the enemy's side and reports a failure. Start passes the controller reference on to
 * the listed child triggers, because LevelSetUp sets it only on the spawned root.
 */
using UnityEngine;

public class OtherOBJ : MonoBehaviour {

    public objType myType;
    public gControl gtc;
    public OtherOBJ[] childs;
    private string seedName = "Bubble";

    public enum objType
    {
        Target,
        Enemy
    }

	void Start () 
    {
		if(childs.Length > 0)
        {
            foreach(OtherOBJ child in childs)
            {
                child.gtc = gtc;
            }
        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        GameObject o = other.gameObject;
        if(o.name == seedName)
        {
            if (myType == objType.Target)
            {
                gtc.onWin();
            }
            else if (myType == objType.Enemy)
            {
                Rigidbody2D rb = o.GetComponent<Rigidbody2D>();
                rb.velocity = new Vector2(0, 0);
                rb.AddForce(new Vector2(0, -15));
                float xTQ = 0;
                // An enemy to the right of the bubble gives a positive torque and one to the left
                // a negative torque, each between 1 and 12 in size.
                if(transform.position.x > o.transform.position.x)
                {
                    xTQ = Random.Range(1.0f, 12.0f);
                }
                else
                {
                    xTQ = Random.Range(-12.0f, -1.0f);
                }
                rb.AddTorque(xTQ);
                gtc.onFail();
            }
        }
    }
}
