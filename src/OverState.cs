/// <summary>
/// Game over: the main menu comes up over the finished game. The HUD stays as it is, so that it
/// still hears the continue video and can resume the same level and score.
/// </summary>
public class OverState : BaseState
{
    public override void OnEnter()
    {
        Managers.mUIManager.mainMenuUI.gameObject.SetActive(true);
    }
}
