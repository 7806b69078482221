/// <summary>
/// A level in play: the HUD is shown and the game starts from ResetGame, which keeps the score and
/// level of a continued game.
/// </summary>
public class PlayState : BaseState
{
    public override void OnEnter()
    {
        Managers.mUIManager.mainMenuUI.gameObject.SetActive(false);
        Managers.mUIManager.inGameUI.gameObject.SetActive(true);
        Managers.mGameManager.ResetGame();
        Managers.mGameManager.GameStart();
    }

    public override void OnExit()
    {
        Managers.mGameManager.ClearStarMatrix();
    }
}
