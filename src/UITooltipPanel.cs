/*
 * Keeps a vertical column of mob tip buttons on buttonsPanel and opens mob tip dialogs on
 * dialogsPanel above them. AddMobTip takes a pooled or newly created button and slides it from the
 * side into the first empty slot, or queues it when all slotNumber slots are taken. Clicking a
 * button opens a dialog for that mob. RemoveMobTipButton then sends every slotted button of that
 * type back to the pool, and ShiftTooltipButtons closes the gaps and moves one queued button into
 * a freed slot. Hidden dialogs return to their pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITooltipPanel : UIBasePanel
{
  #region Public Instance Properties

  public override UIPanelType PanelType
  {
    get { return UIPanelType.UITooltipPanel; }
  }

  public bool IsDialogShown
  {
    get { return isDialogShown; }
  }

  #endregion

  #region Override Properties

  public override int MaxDepth
  {
    // The dialogs layer sits highest, so its depth is the panel's maximum.
    get { return dialogsPanel.depth; }
  }

  #endregion

  #region Override Methods

  public override void SetDepth(int aDepth)
  {
    base.SetDepth(aDepth);

    // Example: SetDepth(10) puts the panel at 10, the buttons at 11 and the dialogs at 12.
    buttonsPanel.depth = aDepth + 1;
    dialogsPanel.depth = aDepth + 2;
  }

  #endregion

  #region Unity Editor Fields

  public UIPanel buttonsPanel;
  public UIPanel dialogsPanel;

  private bool isDialogShown;

  public Vector2 slotSize = new Vector2(230f, 230f);
  public Vector2 slotPadding = new Vector2(5f, 5f);

  /// <summary>
  /// Read in Awake to create the slot keys. The loops below index the dictionary from 0 to
  /// slotNumber - 1, so a larger value set later would hit missing keys.
  /// </summary>
  public int slotNumber = 3;

  #endregion

  #region Private Fields

  /// <summary>
  /// Maps each slot index to a button. Every index gets a key in Awake, and null marks an empty
  /// slot.
  /// </summary>
  Dictionary<int, UITooltipButton> tooltipSlotsDictionary = new Dictionary<int, UITooltipButton>();

  /// <summary>
  /// Buttons waiting for a slot, taken in the order they arrived.
  /// </summary>
  Queue<UITooltipButton> tooltipButtonQueue = new Queue<UITooltipButton>();

  /// <summary>
  /// Hidden buttons and dialogs kept for reuse; Init sets them up for a new mob type.
  /// </summary>
  Stack<UIMobTipButton> mobTipButtonPool = new Stack<UIMobTipButton>();
  Stack<UIMobTipDialog> mobTipDialogPool = new Stack<UIMobTipDialog>();

  #endregion

  #region Static Methods

  public static void AddMobTip(MobTypes aMobType)
  {
    UITooltipPanel panel = UIManager.GetPanel(UIPanelType.UITooltipPanel) as UITooltipPanel;
    if (panel == null)
    {
      return;
    }

    UIMobTipButton mobTipButton = panel.GetMobTipButton(aMobType);
    if (mobTipButton == null)
    {
      return;
    }

    int index = panel.GetEmptySlotIndex();
    if (index >= 0)
    {
      panel.tooltipSlotsDictionary[index] = mobTipButton;

      // The button appears at the side position of its slot and moves across into it.
      mobTipButton.ShowAt(panel.GetSideSlotPosition(index));
      mobTipButton.MoveTo(panel.GetSlotPosition(index));
    }
    else
    {
      // A queued button stays hidden until ShiftTooltipButtons finds a free slot.
      panel.tooltipButtonQueue.Enqueue(mobTipButton);
    }
  }

  public static void RemoveMobTipButton(MobTypes aMobType)
  {
    UITooltipPanel panel = UIManager.GetPanel(UIPanelType.UITooltipPanel) as UITooltipPanel;
    if (panel == null)
    {
      return;
    }

    for (int i = 0; i < panel.slotNumber; i++)
    {
      UITooltipButton tooltipButton = panel.tooltipSlotsDictionary[i];
      if (tooltipButton != null)
      {
        // NOTE: This is pattern-discrimination!
        UIMobTipButton mobTipButton = tooltipButton as UIMobTipButton;
        if (mobTipButton != null)
        {
          if (mobTipButton.MobType == aMobType)
          {
            // The slot is emptied, and the button hides while moving back to the side before going
            // into the pool.
            panel.tooltipSlotsDictionary[i] = null;
            mobTipButton.Hide();
            mobTipButton.MoveTo(panel.GetSideSlotPosition(i));
            panel.mobTipButtonPool.Push(mobTipButton);
          }
        }
      }
    }

    // Closes the gaps and fills freed space from the queue.
    panel.ShiftTooltipButtons();
  }

  #endregion

  #region Unity Methods

  protected override void Awake()
  {
    base.Awake();

    UITutorialPanel.OnShowPanel += new Action(hidePanel);
    UITutorialPanel.OnHidePanel += new Action(showPanel);

    UIScorePanel.OnShowPanel += new Action(hidePanel);
    UIScorePanel.OnHidePanel += new Action(showPanel);

    for (int i = 0; i < slotNumber; i++)
    {
      tooltipSlotsDictionary.Add(i, null);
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

  #endregion

  #region Private Methods

  private void OnTooltipButtonClick(UITooltipButton aButton)
  {
    // NOTE: This is pattern-discrimination!
    if (aButton is UIMobTipButton)
    {
      MobTypes mobType = (aButton as UIMobTipButton).MobType;

      UIMobTipDialog mobTipDialog = GetMobTipDialog(mobType);
      mobTipDialog.ShowAboveAll();
      // Set while a mob dialog is open; OnTooltipDialogHide clears it.
      isDialogShown = true;

      // The clicked button, and any other slotted button for the same mob, leaves the column.
      RemoveMobTipButton(mobType);
    }
  }

  private void OnTooltipDialogHide(UITooltipDialog aDialog)
  {
    // NOTE: This is pattern-discrimination!
    if (aDialog is UIMobTipDialog)
    {
      // Dialogs return to the pool when they hide.
      mobTipDialogPool.Push(aDialog as UIMobTipDialog);
      isDialogShown = false;
    }
  }

  private UIMobTipDialog GetMobTipDialog(MobTypes aMobType)
  {
    if (mobTipDialogPool.Count > 0)
    {
      UIMobTipDialog mobTipDialog = mobTipDialogPool.Pop();
      mobTipDialog.Init(aMobType);
      return mobTipDialog;
    }

    return CreateMobTipDialog(aMobType);
  }

  private UIMobTipButton GetMobTipButton(MobTypes aMobType)
  {
    if (mobTipButtonPool.Count > 0)
    {
      UIMobTipButton mobTipButton = mobTipButtonPool.Pop();
      mobTipButton.Init(aMobType);
      return mobTipButton;
    }

    return CreateMobTipButton(aMobType);
  }

  private UIMobTipDialog CreateMobTipDialog(MobTypes aMobType)
  {
    GameObject prefab = ResourcesManager.GetUiPrefabs("UIMobTipDialog");
    if (prefab != null)
    {
      // Dialogs are parented to dialogsPanel and buttons to buttonsPanel, so their depth follows
      // SetDepth.
      GameObject go = NGUITools.AddChild(dialogsPanel.cachedGameObject, prefab);
      if (go != null)
      {
        UIMobTipDialog dialog = go.GetComponent<UIMobTipDialog>();
        if (dialog != null)
        {
          dialog.Init(aMobType);
          dialog.onHide += OnTooltipDialogHide;

          // New instances start inactive and become visible through ShowAboveAll or ShowAt.
          dialog.SetActive(false);

          return dialog;
        }
      }
    }

    // Null when the prefab or its component is missing.
    return null;
  }

  private UIMobTipButton CreateMobTipButton(MobTypes aMobType)
  {
    GameObject prefab = ResourcesManager.GetUiPrefabs("UIMobTipButton");
    if (prefab != null)
    {
      GameObject go = NGUITools.AddChild(buttonsPanel.cachedGameObject, prefab);
      if (go != null)
      {
        UIMobTipButton button = go.GetComponent<UIMobTipButton>();
        if (button != null)
        {
          button.Init(aMobType);
          button.onClick += OnTooltipButtonClick;

          button.SetActive(false);

          return button;
        }
      }
    }

    return null;
  }

  private int GetEmptySlotIndex()
  {
    for (int i = 0; i < slotNumber; i++)
    {
      if (tooltipSlotsDictionary[i] == null)
      {
        return i;
      }
    }
    // -1 means every slot is taken.
    return -1;
  }

  private void ShiftTooltipButtons()
  {
    // One pass from index 1 moves a button up into an empty slot just above it. Example: [empty,
    // A, B] becomes [A, empty, B] at i = 1 and [A, B, empty] at i = 2.
    for (int i = 1; i < slotNumber; i++)
    {
      UITooltipButton tooltipButton = tooltipSlotsDictionary[i];
      if (tooltipButton != null)
      {
        UITooltipButton previousTooltipButton = tooltipSlotsDictionary[i-1];
        if (previousTooltipButton == null)
        {
          tooltipSlotsDictionary[i] = null;
          tooltipSlotsDictionary[i - 1] = tooltipButton;

          tooltipButton.MoveTo(GetSlotPosition(i - 1));
        }
      }
    }

    // Only one queued button is placed per call.
    int index = GetEmptySlotIndex();
    if (index >= 0)
    {
      if (tooltipButtonQueue.Count > 0)
      {
        UITooltipButton tooltipButton = tooltipButtonQueue.Dequeue();
        tooltipSlotsDictionary[index] = tooltipButton;

        tooltipButton.ShowAt(GetSideSlotPosition(index));
        tooltipButton.MoveTo(GetSlotPosition(index));
      }
    }
  }

  private Vector3 GetSlotPosition(int aSlotIndex)
  {
    // Handly edit for dependent positions from sides.
    aSlotIndex = Mathf.Clamp(aSlotIndex, 0, int.MaxValue);

    Vector3 position = Vector3.zero;
    // Slots are 2 * padding.y + size.y apart. With the defaults, slot 0 is at 5 + 115 = 120 and
    // slot 1 at 120 + 240 = 360; both are negated to -120 and -360, so the slots run downward.
    position.y = slotPadding.y + (slotSize.y * 0.5f) + aSlotIndex * (2.0f * slotPadding.y + slotSize.y);
    position.y *= -1;

    return position;
  }

  private Vector3 GetSideSlotPosition(int aSlotIndex)
  {
    Vector3 position = GetSlotPosition(aSlotIndex);
    // With the defaults, the side position is 2 * (5 + 230) = 470 units left of the slot.
    position.x -= (slotPadding.x + slotSize.x) * 2;

    return position;
  }

  #endregion
}
