using UnityEngine;

/// <summary>
/// Tracks the active tool. Hammer and brush wait for a target and a confirmation; exchange is used
/// at once. A tool's count is spent before GameManager releases it, so the HUD shows the new count.
/// </summary>
public class SkillManager : MonoBehaviour
{
    public bool isSkillActivate;
    public emSkillType activateSkill;
    public GameObject activateStar;

    public void ActivateSkill(emSkillType skillType, GameObject star)
    {
        if (skillType == emSkillType.exchangeSkill)
        {
            Managers.mDataManager.exchangeCount--;
            Managers.mGameManager.ReleaseExchangeSkill();
            return;
        }

        isSkillActivate = true;
        activateSkill = skillType;
        activateStar = star;
        if (skillType == emSkillType.hammerSkill)
        {
            Managers.mUIManager.inGameUI.ShowHammer(star.transform.position);
        }
        else
        {
            Managers.mUIManager.inGameUI.ShowBrush(star.transform.position, star.GetComponent<Star>().color);
        }
    }

    public void DeactivateSkill(emSkillType skillType)
    {
        if (skillType == emSkillType.hammerSkill)
        {
            Managers.mUIManager.inGameUI.HideHammer();
        }
        else if (skillType == emSkillType.brushSkill)
        {
            Managers.mUIManager.inGameUI.HideBrush();
        }
        isSkillActivate = false;
        activateStar = null;
        Managers.mGameManager.UnlightSelectStarsAndClear();
    }

    public void ReleaseSkill(emSkillType skillType)
    {
        if (skillType == emSkillType.hammerSkill)
        {
            Managers.mDataManager.hammerCount--;
            isSkillActivate = false;
            Managers.mGameManager.ReleaseHammerSkill(activateStar);
        }
    }

    public void ReleaseBrushSkill(int colorId)
    {
        Managers.mDataManager.brushCount--;
        isSkillActivate = false;
        Managers.mGameManager.ReleaseBrushSkill(colorId);
    }
}
