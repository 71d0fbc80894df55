/*
 * Skill event naming a skill and a point in its use: start or end of performing it, end of its
 * cooldown, or a cooldown reset. Equality needs both the point and the skill to match, so
 * FlameStrike PerformEnd does not equal FlameStrike PerformBegin. The parameterless constructor
 * gives FlameStrike with PerformBegin.
 */
using UnityEngine;

[System.Serializable]
public class SkillEvent : GameEvent
{
    public SkillEvent.ActionTypes actionType;
    public SkillTypes skillType;

    public SkillEvent()
    {
        skillType = SkillTypes.FlameStrike;
        actionType = ActionTypes.PerformBegin;
    }

    public SkillEvent(ActionTypes anActionType, SkillTypes aSkillType)
    {
        skillType = aSkillType;
        actionType = anActionType;
    }

    public override GameEventTypes Type
    {
        get
        {
            return GameEventTypes.Skill;
        }
    }

    public override string ToString()
    {
        return base.ToString() + string.Format(" Action={0} Skill={1}", actionType, skillType);
    }

    protected override bool EqualsTo(GameEvent aGameEvent)
    {
        SkillEvent anEvent = aGameEvent as SkillEvent;
        return anEvent != null && actionType == anEvent.actionType && skillType == anEvent.skillType;
    }

    public enum ActionTypes
    {
        PerformBegin,
        PerformEnd,
        CooldownEnd,
        CooldownReset
    }
}
