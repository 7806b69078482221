using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    /// <summary>
    /// One sprite a colour, indexed by emStarColor.
    /// </summary>
    public Sprite[] starsImage;
}
