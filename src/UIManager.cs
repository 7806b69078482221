using UnityEngine;

public class UIManager : MonoBehaviour
{
    public MainMenuUI mainMenuUI;
    public InGameUI inGameUI;
    /// <summary>
    /// Built from its prefab the first time the pause button is pressed.
    /// </summary>
    public PauseUI pauseUI;
}
