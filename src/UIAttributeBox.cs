/*
 * Lays out a header followed by a column of attribute rows inside a box widget, reusing rows
 * through a pool. Awake loads the row prefab and creates inactive spare rows. AddAttribute takes a
 * row from the pool or creates one under content, styles and fills it, and has CorrectLayout place
 * it below the previous row and grow the box. ClearContent deactivates all rows, returns them to
 * the pool and resets the layout cursor, so it must run before the list is rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAttributeBox : LocalizedObject
{
    public UIWidget widget;
    public UILabel labelHeader;
    public GameObject content;

    [Range(0, 4)]
    public int precachedLabels = 0;
    [Range(16, 144)]
    public int labelsFontSize = 48;
    public Color labelsTextColor = Color.black;
    public Color labelsDotsColor = Color.gray;
    public Color labelsValueColor = Color.red;
    public Vector2 labelsPadding = Vector2.zero;
    [Range(0.0f, 2.0f)]
    public float nextBoxOffset = 1.0f;
    public int labelWidth = 650;

    GameObject labelPrefab;
    /// <summary>
    /// Local y of the next row under content; it starts at labelsPadding.y and moves down by each
    /// row's height plus the padding.
    /// </summary>
    float nextLabelOffset = 0.0f;

    List<UIAttributeLabel> labelList = new List<UIAttributeLabel>();
    /// <summary>
    /// Rows waiting for reuse; a row sits either here or in labelList, not in both.
    /// </summary>
    Stack<UIAttributeLabel> labelPool = new Stack<UIAttributeLabel>();

    public string Title
    {
        get
        {
            return labelHeader.text;
        }
        set
        {
            labelHeader.text = value;
        }
    }

    public int AttributesCount
    {
        get
        {
            return labelList.Count;
        }
    }

    public void ClearContent()
    {
        foreach(UIAttributeLabel label in labelList)
        {
            label.SetActive(false);
            labelPool.Push(label);
        }
        labelList.Clear();
        nextLabelOffset = labelsPadding.y;
    }

    public void AddAttribute(string aText, string aValue, string aType = "none", bool aDots = false)
    {
        // Empty text or the literal "None" adds no row.
        if (string.IsNullOrEmpty(aText) || aText == "None")
        {
            return;
        }

        UIAttributeLabel label = GetLabel();
        if (label != null)
        {
            label.ShowAsAttribute(aDots);
            // This width replaces the one GetLabel derived from the header.
            label.widget.width = labelWidth;
            label.Set(aText, aValue, aType);
            CorrectLayout(label);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        labelPrefab = ResourcesManager.GetUiPrefabs("UIAttributeLabel");
        PrecacheLabels();
        // The cursor starts at the top padding, the same state ClearContent restores.
        nextLabelOffset = labelsPadding.y;
    }

    void PrecacheLabels()
    {
        if (labelPrefab == null)
        {
            return;
        }

        for (int i = 0; i < precachedLabels; i ++)
        {
            UIAttributeLabel label = NGUITools.AddChild(content, labelPrefab).GetComponent<UIAttributeLabel>();
            label.SetActive(false);
            labelPool.Push(label);
        }
    }

    UIAttributeLabel GetLabel()
    {
        UIAttributeLabel label = null;

        if (labelPool.Count > 0)
        {
            label = labelPool.Pop();
            // Pooled rows were deactivated by ClearContent or precaching, so they are switched
            // back on.
            label.SetActive(true);
        }
        else
        {
            label = NGUITools.AddChild(content, labelPrefab).GetComponent<UIAttributeLabel>();
        }

        if (label != null)
        {
            // Row width is the header width minus horizontal padding on both sides, e.g. 700 - 2 *
            // 25 = 650.
            label.Width = labelHeader.width - Mathf.RoundToInt(labelsPadding.x * 2);
            label.FontSize = labelsFontSize;
            label.TextColor = labelsTextColor;
            label.DotsColor = labelsDotsColor;
            label.ValueColor = labelsValueColor;
            labelList.Add(label);
        }

        return label;
    }

    void CorrectLayout(UIAttributeLabel aLabel)
    {
        // With padding.y 10, a 48-high row is placed at y 10 and the cursor moves to 10 - 58 =
        // -48.
        aLabel.transform.localPosition = new Vector3(0.0f, nextLabelOffset, 0.0f);
        nextLabelOffset -= aLabel.Height + labelsPadding.y;
        // Box height covers the header's distance from the top, the header's height and the rows
        // so far, scaled by nextBoxOffset: a header at y -40 that is 60 high, with the cursor at
        // -48, gives 1.0 * (40 + 60 + 48) = 148.
        widget.height = Mathf.RoundToInt(nextBoxOffset * (Mathf.Abs(labelHeader.cachedTransform.localPosition.y) + labelHeader.height + Mathf.Abs(nextLabelOffset)));
    }
}
