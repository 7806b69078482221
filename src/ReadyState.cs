/// <summary>
/// The main menu, with the HUD hidden.
/// </summary>
public class ReadyState : BaseState
{
    public override void OnEnter()
    {
        Managers.mUIManager.mainMenuUI.gameObject.SetActive(true);
        Managers.mUIManager.inGameUI.gameObject.SetActive(false);
    }
}
