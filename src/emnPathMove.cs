/*
 * Moves an enemy in a loop through waypoints built from its start position, with one linear tween
 * per leg, each lasting speed seconds. The far points mirror the start x across x = 0, so for
 * HorizontalPatrol and Cross an object starting at x = 0 does not move sideways at all. Each leg
 * schedules the next through a fresh coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class emnPathMove : MonoBehaviour {

    private Vector2[] thePath;
    public float speed;
    public moveType mvt;
    private int moveCount = 0;

    public enum moveType
    {
        HorizontalEight,
        HorizontalPatrol,
        Cross
    }

	// Use this for initialization
	void Start () 
    {
        if (mvt == moveType.HorizontalEight)
        {
            thePath = new Vector2[8];
            float x = transform.position.x;
            float y = transform.position.y;
            thePath[0] = new Vector2(x, y);
            // Starting at x = 3, y = 0, the figure-eight points are (3,0), (1.9,1), (0.8,0),
            // (-1.9,-1), (-3,0), (-1.9,1), (0.8,0) and (1.9,-1).
            thePath[1] = new Vector2(x - 1.1f, y + 1);
            thePath[2] = new Vector2(x - 2.2f, y);
            thePath[3] = new Vector2(-x + 1.1f, y - 1);
            thePath[4] = new Vector2(-x, y);
            thePath[5] = new Vector2(-x + 1.1f, y + 1);
            thePath[6] = new Vector2(x - 2.2f, y);
            thePath[7] = new Vector2(x - 1.1f, y - 1);
        }
        else if (mvt == moveType.HorizontalPatrol)
        {
            thePath = new Vector2[2];
            float x = transform.position.x;
            float y = transform.position.y;
            thePath[0] = new Vector2(x, y);
            thePath[1] = new Vector2(-x, y);
        }
        else if (mvt == moveType.Cross)
        {
            thePath = new Vector2[2];
            float x = transform.position.x;
            float y = transform.position.y;
            thePath[0] = new Vector2(x, y);
            // Cross ends on the opposite side, shifted vertically by half the start x, so from x =
            // 4 it goes to (-4, y + 2).
            thePath[1] = new Vector2(-x, y + (x / 2));
        }
        StartCoroutine(letsMove());
	}

    IEnumerator letsMove()
    {
        // The index is advanced before moving, so the first leg heads to point 1 rather than the
        // start point.
        moveCount++;
        if(moveCount >= thePath.Length)
        {
            moveCount = 0;
        }


        transform.DOMove(thePath[moveCount], speed).SetEase(Ease.Linear);

        yield return new WaitForSeconds(speed);

        // Each finished wait starts a new coroutine for the next leg, so the loop repeats leg
        // after leg.
        StartCoroutine(letsMove());
    }
}
