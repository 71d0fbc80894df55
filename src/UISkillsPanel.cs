/*
 * Routes touch input from the skill buttons to one selected skill at a time. Pressing a button
 * switches off the others. If the pressed button is active, it becomes the selection and its Skill
 * is fetched through GetActiveSkill, which creates one instance per SkillTypes and caches it.
 * Press, move and active events are forwarded to that skill. The skill's onPerform gives its
 * cooldown to the button and clears the selection, while onDiscard only clears it. The panel hides
 * and shows itself on tutorial and score panel events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISkillsPanel : UIFadingPanel
{
  #region Public Instance Properties

  public override UIPanelType PanelType
  {
    get { return UIPanelType.UISkillsPanel; }
  }

  public bool HasActiveSkillButton
  {
    get { return activeSkillButton != null; }
  }

  public bool HasActiveSkill
  {
    get { return activeSkill != null; }
  }

  #endregion

  #region Public Fields

  /// <summary>
  /// Buttons assigned in the editor; null entries are skipped in every loop.
  /// </summary>
  public UISkillButton[] skillButtonsArray;

  #endregion

  #region Private Fields

  private UISkillButton activeSkillButton;
  private Skill activeSkill;

  /// <summary>
  /// Holds one Skill per type; its perform and discard handlers are subscribed only when it is
  /// first added.
  /// </summary>
  private readonly Dictionary<SkillTypes, Skill> skillDictionary = new Dictionary<SkillTypes, Skill>();

  #endregion

  #region Public Methods

  public bool IsActiveSkillButton(SkillTypes aSkillType)
  {
    // A button for the type must exist: GetSkillButton returns null otherwise, and reading
    // IsActive then throws.
    return GetSkillButton(aSkillType).IsActive;
  }

  public UISkillButton GetSkillButton(SkillTypes aSkillType)
  {
    foreach (UISkillButton skillButton in skillButtonsArray)
    {
      if (skillButton != null && skillButton.skillType == aSkillType)
      {
        return skillButton;
      }
    }
    return null;
  }

  #endregion

  #region Call Backs

  public void OnSkillPressEvent(bool isDown)
  {
    // When a button is selected but no skill is held yet, the skill is fetched and activated
    // before the press is forwarded.
    if (activeSkill == null)
    {
      if (HasActiveSkillButton)
      {
        activeSkill = GetActiveSkill();
        activeSkill.OnActive(true);
      }
    }

    if (activeSkill != null)
    {
      activeSkill.OnPress(isDown);
    }
  }

  public void OnSkillMoveEvent(Vector2 aCurrentPosition)
  {
    if (activeSkill != null)
    {
      activeSkill.OnMove(aCurrentPosition);
    }
  }

  public void OnSkillActiveEvent(bool isActive)
  {
    // Only a change of state is forwarded, and the skill is then given the last touch position.
    if (activeSkill != null && activeSkill.IsActive != isActive)
    {
      activeSkill.OnActive(isActive);
      activeSkill.OnMove(TouchController.LastPosition);
    }
  }

  #endregion

  #region Unity Methods

  protected override void Awake()
  {
    base.Awake();

    // Removal in OnDestroy works with new Action instances because delegates with the same target
    // and method compare equal.
    UITutorialPanel.OnShowPanel += new Action(hidePanel);
    UITutorialPanel.OnHidePanel += new Action(showPanel);

    UIScorePanel.OnShowPanel += new Action(hidePanel);
    UIScorePanel.OnHidePanel += new Action(showPanel);
  }

  protected override void Start()
  {
   
    base.Start();

    foreach (UISkillButton skillButton in skillButtonsArray)
    {
      if (skillButton != null)
      {
        skillButton.onPressDown += OnButtonPressDown;
      }
    }
  }

  protected override void OnDestroy()
  {
    UITutorialPanel.OnShowPanel -= new Action(hidePanel);
    UITutorialPanel.OnHidePanel -= new Action(showPanel);

    UIScorePanel.OnShowPanel -= new Action(hidePanel);
    UIScorePanel.OnHidePanel -= new Action(showPanel);

    base.OnDestroy();
  }

  protected override void OnEnable()
  {
    base.OnEnable();

    if (ProfileManager.CurrentProfile == null)
    {
      return;
    }

    foreach (UISkillButton skillButton in skillButtonsArray)
    {
      if (skillButton != null)
      {
        // Buttons for skills the profile lacks are switched off; nothing here switches them back
        // on.
        if (!ProfileManager.CurrentProfile.HasSkill(skillButton.skillType))
        {
          skillButton.SetActive(false);
        }
      }
    }
  }

  #endregion

  #region Private Methods

  private void OnButtonPressDown(UISkillButton aSkillButton)
  {
    foreach (UISkillButton skillButton in skillButtonsArray)
    {
      if (skillButton != null && skillButton != aSkillButton)
      {
        skillButton.IsActive = false;
      }
    }

    // The previous skill is deactivated before the switch, so it does not stay active next to the
    // new one.
    if(activeSkill != null)
    {
      activeSkill.OnActive(false);
    }

    // An active button becomes the selection; otherwise nothing is selected afterwards.
    if (aSkillButton.IsActive)
    {
      activeSkillButton = aSkillButton;
      activeSkill = GetActiveSkill();
      activeSkill.OnActive(true);
    }
    else
    {
      activeSkillButton = null;
      activeSkill = null;
    }
  }

  private void OnPerformSkill()
  {
    if (!HasActiveSkill || !HasActiveSkillButton)
    {
      return;
    }

    activeSkillButton.IsActive = false;

    // The button takes the skill's cooldown when the skill reports that it was performed.
    activeSkillButton.Cooldown = activeSkill.Cooldown;

    activeSkillButton = null;
    activeSkill = null;
  }

  private void OnDiscardSkill()
  {
    if (!HasActiveSkillButton)
    {
      return;
    }

    activeSkillButton.IsActive = false;
    activeSkillButton = null;
    activeSkill = null;
  }

  #endregion

  #region Internal Methods

  public Skill GetActiveSkill()
  {
    Skill skill = null;
    if (activeSkillButton != null)
    {
      if (skillDictionary.ContainsKey(activeSkillButton.skillType))
      {
        skill = skillDictionary[activeSkillButton.skillType];
      }
      else
      {
        // Types not listed here give null, and nothing is cached for them.
        switch (activeSkillButton.skillType)
        {
          case SkillTypes.FlameStrike:
            skill = new FlameStrikeSkill();
            break;
          case SkillTypes.Mine:
            skill = new MineSkill();
            break;
          case SkillTypes.SwapPosition:
            skill = new SwapPositionSkill();
            break;
          case SkillTypes.FrostNova:
            skill = new FrostNovaSkill();
            break;
        }

        if (skill != null)
        {
          skill.onPerform += OnPerformSkill;
          skill.onDiscard += OnDiscardSkill;

          skillDictionary.Add(activeSkillButton.skillType, skill);
        }
      }
    }

    return skill;
  }

  #endregion
}
