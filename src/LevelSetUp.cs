/*
 * Builds a level. It resets the bubble, destroys the previous enemies, spawns enemy prefabs loaded
 * from Resources by name, places the target above them and then tells the game controller that
 * setup is done. Levels 1 to 10 get a single enemy whose prefab number equals the level. Higher
 * levels stack several randomly ordered enemies at fixed vertical gaps. Level 0 and below spawn no
 * enemies and leave the target where it is.
 */
using UnityEngine;

public class LevelSetUp : MonoBehaviour {

    public GameObject theBubble;
    public GameObject target;
    public GameObject eGroup;
    private GameObject[] enemies;
    public gControl gct;
    public randomizeArray rdma;

    private float minTargetY = 4.5f;
    private float minGap = 3;
    

    public void callSetUp(int level)
    {
        resetTheBubble();

        if(enemies != null)
        {
            foreach(GameObject en in enemies)
            {
                Destroy(en);
            }
        }
        float startY = 2;
        target.SetActive(true);

        int maxEnemies = 10;

        if(level <= maxEnemies && level > 0)
        {
            target.transform.position = new Vector2(0, minTargetY);
            enemies = new GameObject[1];
            enemies[0] = enemyInsta(level, startY);
        }
        else if(level > maxEnemies)
        {
            // Integer division: level 25 gives 25 / 10 = 2, plus 1, so 3 enemies; the count is
            // capped at 10.
            int enAmout = Mathf.FloorToInt(level / maxEnemies) + 1;
            if (enAmout > maxEnemies)
            {
                enAmout = maxEnemies;
            }

            int[] rdmInt = rdma.creatAnSimpleIntArray(maxEnemies);

           
            // Levels 11 to 13 draw from a pool half the size.
            if(level < maxEnemies + 4)
            {
                rdmInt = rdma.creatAnSimpleIntArray(maxEnemies / 2);
            }


            rdmInt = rdma.shuffleInt(rdmInt);

            enemies = new GameObject[enAmout];
            for(int i = 0; i < enAmout; i++)
            {
                // Pool values are offset by one to form the prefab number, so a value of 0 loads
                // E1.
                int code = rdmInt[i] + 1;
                // Enemy i sits at y = 2 + 3i, so three enemies are placed at 2, 5 and 8.
                enemies[i] = enemyInsta(code, startY + (minGap * i));
            }

            // The target goes one gap past the last enemy: 2 + 3 * 3 = 11 for three enemies.
            float endTg = startY + (minGap * enAmout);
            target.transform.position = new Vector2(0, endTg);
        }
        
        // The camera is put back at the start before the controller is told that setup has
        // finished.
        Camera.main.transform.position = new Vector3(0, 0, -20f);

        gct.onSetUpLevelComplete();
    }

    /// <summary>
    /// Loads the prefab named E plus the code, gives it the controller reference, keeps its x but
    /// sets its y, and parents it under eGroup.
    /// </summary>
    private GameObject enemyInsta(int code, float py)
    {
        string ecd = "E" + code.ToString();
        Debug.Log(ecd);
        GameObject eNew = Instantiate(Resources.Load(ecd)) as GameObject;
        eNew.GetComponent<OtherOBJ>().gtc = gct;
        eNew.transform.position = new Vector2(eNew.transform.position.x, py);
        eNew.transform.parent = eGroup.transform;
        eNew.SetActive(true);

        return eNew;
    }

    public void callOnOver()
    {
        theBubble.GetComponent<Rigidbody2D>().isKinematic = true;
    }

    public void onReplay()
    {
        resetTheBubble();
        target.SetActive(true);
    }

    /// <summary>
    /// Made kinematic so the bubble stays put until FlyControl releases it on loud enough input.
    /// </summary>
    private void resetTheBubble()
    {
        theBubble.transform.position = new Vector2(0, -4f);
        theBubble.transform.rotation = Quaternion.Euler(0, 0, 0);
        theBubble.GetComponent<Rigidbody2D>().isKinematic = true;
        theBubble.SetActive(true);
    }
}
