/*
 * Recycles board pieces. GetNewStar takes a hidden piece from the queue, or builds one from the
 * prefab under the pool when the queue is empty. CoolStar clears a piece's selection, draw order
 * and selected tag, hides it and queues it for the next GetNewStar.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps cleared pieces hidden for reuse, so a new board builds few new objects.
/// </summary>
public class StarsPool : MonoBehaviour
{
    public static StarsPool Instance;

    public GameObject starPrefab;

    private Queue<GameObject> stars = new Queue<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    public GameObject GetNewStar(int color)
    {
        GameObject star;
        if (stars.Count > 0)
        {
            star = stars.Dequeue();
        }
        else
        {
            star = Instantiate(starPrefab, transform.position, Quaternion.identity);
            star.transform.parent = transform;
            star.SetActive(false);
        }
        // A queued piece still has its old sprite, so the sprite is set on every hand-out. The
        // piece comes back inactive from either branch, and color must be a valid index into
        // starsImage.
        star.GetComponent<SpriteRenderer>().sprite = Managers.mResourceManager.starsImage[color];
        return star;
    }

    public void CoolStar(GameObject star)
    {
        Star objectStar = star.GetComponent<Star>();
        objectStar.selected = false;
        objectStar.SetSortingOrder(0);
        objectStar.ShowSelectedTag(false);
        star.SetActive(false);
        stars.Enqueue(star);
    }
}
