/*
 * Right-aligns its UILabel while the current language is Arabic, and otherwise restores the
 * alignment the label had at Awake.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UIArabicLabelAligner : LocalizedObject
{
    UILabel label;
    NGUIText.Alignment labelAlignment;

    protected override void Awake()
    {
        label = GetComponent<UILabel>();
        // The original alignment is saved once, before any language switch changes it.
        labelAlignment = label.alignment;
        base.Awake();
    }

    public override void UpdateText()
    {
        base.UpdateText();

        label.alignment = (LanguageManager.CurrentLanguage == "Arabic") ? NGUIText.Alignment.Right : labelAlignment;
    }
}
