/*
 * Displays one row of left text, an optional dot leader, a right value and an optional type icon,
 * in one of two layouts. ShowAsAttribute shows the left and right labels, with dots when asked for
 * them. ShowAsOneLabel shows only the left label, wrapping it to the row width. UpdateText runs on
 * each text change and on enable: it copies the left label's height to the row and, in attribute
 * mode, stretches the dots across the gap between the two labels.
 */
using UnityEngine;

public class UIAttributeLabel : LocalizedObject
{
    public UIWidget widget;
    public UILabel labelLeft;
    public UILabel labelCenter;
    public UILabel labelRight;
    public UISprite typeSprite;

    /// <summary>
    /// Set by the two show methods and never cleared here; UpdateText places the dots only while
    /// shownAsAttribute is true.
    /// </summary>
    public bool shownAsAttribute = false;
    public bool shownAsLabel = false;
    /// <summary>
    /// Gap in pixels kept on each side of the dot leader.
    /// </summary>
    public int dotsPixelPadding = 10;

    public string Text
    {
        set
        {
            labelLeft.text = value;

            UpdateText();
        }
    }

    public string Value
    {
        set
        {
            labelRight.text = value;

            UpdateText();
        }
    }

    public int Width
    {
        get
        {
            return widget.width;
        }
        set
        {
            widget.width = value;
        }
    }

    public int Height
    {
        get
        {
            return widget.height;
        }
        set
        {
            widget.height = value;
        }
    }

    public int FontSize
    {
        get
        {
            return labelLeft.fontSize;
        }
        set
        {
            // The size is clamped to 16 to 144 and also becomes each label's height and the icon's
            // square size, so row height follows font size.
            int aFontSize = Mathf.Clamp(value, 16, 144);
            labelLeft.fontSize = aFontSize;
            labelLeft.height = aFontSize;
            labelRight.fontSize = aFontSize;
            labelRight.height = aFontSize;
            labelCenter.fontSize = aFontSize;
            labelCenter.height = aFontSize;
            typeSprite.width = aFontSize;
            typeSprite.height = aFontSize;
        }
    }

    public Color TextColor
    {
        get
        {
            return labelLeft.color;
        }
        set
        {
            labelLeft.color = value;
        }
    }

    public Color DotsColor
    {
        get
        {
            return labelCenter.color;
        }
        set
        {
            labelCenter.color = value;
        }
    }

    public Color ValueColor
    {
        get
        {
            return labelRight.color;
        }
        set
        {
            labelRight.color = value;
        }
    }

    public void Set(string aText, string aValue, string aType = "none")
    {
        labelLeft.text = aText;
        labelRight.text = aValue;
        // The icon is enabled only for a type other than "none", and the type string is used as
        // its sprite name.
        if (typeSprite != null && aType != "none")
        {
            typeSprite.spriteName = aType;
            typeSprite.enabled = true;
        }
        else
        {
            typeSprite.enabled = false;
        }

        UpdateText();
    }

    public void ShowAsAttribute(bool showDots = false)
    {
        // Once the mode is set, only a call that changes the dots does anything; ShowAsOneLabel
        // does not clear this flag.
        if (shownAsAttribute && labelCenter.cachedGameObject.activeSelf == showDots)
        {
            return;
        }
        shownAsAttribute = true;

        labelLeft.SetActive(true);

        if (showDots)
        {
            labelCenter.SetActive(true);
        }
        else
        {
            labelCenter.SetActive(false);
        }
        labelRight.SetActive(true);
        // The left label resizes freely, so its width follows its text and UpdateText can measure
        // it.
        labelLeft.overflowMethod = UILabel.Overflow.ResizeFreely;
    }

    public void ShowAsOneLabel()
    {
        if (shownAsLabel)
        {
            return;
        }
        shownAsLabel = true;

        labelLeft.SetActive(true);
        labelCenter.SetActive(false);
        labelRight.SetActive(false);
        // In one-label mode the left label wraps within the row width and grows in height instead.
        labelLeft.overflowMethod = UILabel.Overflow.ResizeHeight;
        labelLeft.width = widget.width;
    }

    public override void UpdateText()
    {
        // This runs in both modes, so the row height follows the left label even in one-label
        // mode.
        widget.height = labelLeft.height;
        if (shownAsAttribute == false)
        {
            return;
        }
        // With a 650-wide row, a 200-wide left label, a 100-wide right label and padding 10, the
        // sides take 320, and the dots get 330 of width at x = 160 - 100 - 10 = 50.
        float leftAndRightLabelsWidth = labelLeft.width + labelRight.width + dotsPixelPadding * 2;
        labelCenter.width = Mathf.RoundToInt(widget.width - leftAndRightLabelsWidth);
        Vector3 centerPosition = labelCenter.cachedTransform.localPosition;
        centerPosition.x = leftAndRightLabelsWidth * 0.5f - labelRight.width - dotsPixelPadding;
        labelCenter.cachedTransform.localPosition = centerPosition;
    }

    protected override void OnEnable()
    {
        // Pooled rows that UIAttributeBox reactivates lay themselves out again here.
        UpdateText();
    }
}
