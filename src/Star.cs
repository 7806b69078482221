using UnityEngine;

/// <summary>
/// One piece of the board. Its index is its cell in GameManager's matrix; updatePosition sends it
/// toward desPosition, which Update reaches at a fixed speed.
/// </summary>
public class Star : MonoBehaviour
{
    public int color;
    public bool selected;
    public int index_i;
    public int index_j;
    public Vector3 desPosition;
    public GameObject selectedTag;

    private const float moveSpeed = 20f;
    private bool isMoving;

    void Update()
    {
        if (isMoving)
        {
            transform.position = Vector3.MoveTowards(transform.position, desPosition, moveSpeed * Time.deltaTime);
            isMoving = transform.position.x != desPosition.x || transform.position.y != desPosition.y;
        }
    }

    public void setIndex_ij(int i, int j)
    {
        index_i = i;
        index_j = j;
    }

    public int GetIndexI()
    {
        return index_i;
    }

    public int GetIndexJ()
    {
        return index_j;
    }

    public void updatePosition()
    {
        isMoving = true;
    }

    public void SetSortingOrder(int order)
    {
        GetComponent<SpriteRenderer>().sortingOrder = order;
    }

    public void ShowSelectedTag(bool show)
    {
        selectedTag.SetActive(show);
    }
}
