/// <summary>
/// Names the game's fixed choices: five star colours, whose order indexes the star sprites, the
/// one- or two-tap click mode, the three tools, two action ids and the sound effects.
/// </summary>
public enum emStarColor
{
    blue,
    green,
    orange,
    purple,
    red
}

public enum emClickMode
{
    oneClick,
    twoClick
}

public enum emSkillType
{
    hammerSkill,
    brushSkill,
    exchangeSkill
}

public enum ActionId
{
    emGetFreeTools,
    emContinueGame
}

public enum AudioEffectType
{
    emButtonClick,
    emPanelOpen,
    emPanelClose,
    emSelectStar,
    emGameStart,
    emPopStar,
    emBlockLanding,
    emHammer,
    emBrush,
    emExchange,
    emGameBalance,
    emComboHeiHei,
    emComboGood,
    emComboCool,
    emComboGreat,
    emComboPerfect,
    emApplause
}
