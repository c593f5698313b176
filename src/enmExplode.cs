/*
 * Repeats a pulse on an enemy. It swells by 20% over one second, then sends each child sprite from
 * its center to the mirrored x position at staggered heights while fading them in. It then shrinks
 * back with a bounce, fades the children out and waits cooldown seconds before starting again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class enmExplode : MonoBehaviour {

    private float oriScale;
    public float cooldown = 3;
    public float speed = 1;
    public GameObject[] myChilds;

    void Start()
    {
        oriScale = transform.localScale.x;

        StartCoroutine(makeExplode());
    }

    IEnumerator makeExplode()
    {
        float tgScale = oriScale * 1.2f;
        transform.DOScale(tgScale, 1.0f);
        yield return new WaitForSeconds(1.0f);
        float tgx = -transform.position.x;

        for (int i = 0; i < myChilds.Length; i++ )
        {
            // Child i ends at the parent's y + 1 - i, so three children land at y + 1, y and y -
            // 1.
            float tgy = transform.position.y + 1 - i;
            // Each cycle returns the children to the parent's center before they move, so every
            // burst starts from the same point.
            myChilds[i].transform.localPosition = new Vector2(0f, 0f);
            myChilds[i].GetComponent<SpriteRenderer>().DOFade(1, speed/2);
            myChilds[i].transform.DOMove(new Vector2(tgx, tgy), speed);
        }

        transform.DOScale(oriScale, 1.5f).SetEase(Ease.InBounce);

        yield return new WaitForSeconds(speed);

        foreach(GameObject ch in myChilds)
        {
            ch.GetComponent<SpriteRenderer>().DOFade(0, speed);
        }

        yield return new WaitForSeconds(cooldown);
        StartCoroutine(makeExplode());
    }
}
