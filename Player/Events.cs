// The tutorial in the log: what the tutorial panel and the map markers show, printed whenever it
// changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Program
{
	/// <summary>
	/// The last tutorial line built, empty when nothing was shown; kept so that a line is printed
	/// only on a change.
	/// </summary>
	static string shownTutorial = "";

	/// <summary>
	/// LogFrame calls this after each step. It builds one line from the visible parts of the
	/// tutorial panel and from every active GameHelper, and prints it only when it differs from the
	/// line built last time.
	/// </summary>
	static void LogTutorial()
	{
		var parts = new List<string>();
		// Null when the UI has no tutorial panel, so only the map markers below are listed.
		UITutorialPanel panel = UIManager.HasPanel(UIPanelType.UITutorialPanel) ? UIManager.GetPanel<UITutorialPanel>() : null;
		if (panel != null && panel.gameObject.activeInHierarchy)
		{
			if (panel.blockScreen.IsShown)
			{
				// "darkened" when the background's alpha is above zero; "locked" when its collider
				// is enabled.
				parts.Add("block screen" + (panel.blockBackground.alpha > 0f ? " darkened" : "") + (panel.blockBackground.GetComponent<Collider>().enabled ? " locked" : ""));
			}
			if (panel.dialog.gameObject.activeSelf)
			{
				parts.Add("dialog \"" + panel.dialog.labelHeader.text + "\": \"" + panel.dialog.labelDescription.text + "\"");
			}
			if (panel.hint.gameObject.activeSelf)
			{
				parts.Add("hint \"" + panel.hint.label.text + "\"");
			}
			if (panel.pointer.gameObject.activeSelf)
			{
				// The pointer's target is held in a non-public field read by reflection; a null
				// action prints "nothing".
				var action = (ShowUIHelperAction)typeof(UITutorialPointer).GetField("action", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel.pointer);
				parts.Add(string.Format(CultureInfo.InvariantCulture, "pointer at {0} turned {1}", action != null ? PathOf(action.HighlightParent) : "nothing", panel.pointer.transform.localEulerAngles.z));
			}
			TutorialAnimator animator = panel.tutorialAnimator;
			if (animator.gameObject.activeInHierarchy)
			{
				// Both slide labels are non-public fields, read through Field.
				parts.Add("slide \"" + ((UILabel)Field(animator, "headlineLabel")).text + "\": \"" + ((UILabel)Field(animator, "descriptionLabel")).text + "\"");
			}
		}
		foreach (GameHelper helper in UnityEngine.Object.FindObjectsOfType(typeof(GameHelper)).Cast<GameHelper>().Where(h => h.gameObject.activeInHierarchy))
		{
			var range = helper as TowerRange;
			// Only TowerRange helpers add a radius; other helpers give just their type and
			// position.
			parts.Add(helper.Type + " at " + helper.transform.position + (range != null ? " radius " + range.Radius.ToString(CultureInfo.InvariantCulture) : ""));
		}
		// No parts gives an empty string, and "(game paused)" is added only when timeScale is
		// exactly zero.
		string tutorial = parts.Count > 0 ? "Tutorial: " + string.Join("; ", parts) + (Time.timeScale == 0f ? " (game paused)" : "") : "";
		// On the first call with nothing shown, "" equals the initial value, so nothing is
		// printed; "Tutorial: none" appears only after something was shown and then went away.
		if (tutorial != shownTutorial)
		{
			shownTutorial = tutorial;
			Console.WriteLine(tutorial.Length > 0 ? tutorial : "Tutorial: none");
		}
	}

	/// <summary>
	/// Only non-public instance fields of the object's runtime type are searched.
	/// </summary>
	static object Field(object anObject, string aName)
	{
		return anObject.GetType().GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(anObject);
	}

	/// <summary>
	/// Joins names with "/" from the highest ancestor whose parent is neither a UIRoot nor named
	/// "Anchor", down to this transform. For example, Anchor/Panel/Button gives "Panel/Button", and
	/// null gives "nothing".
	/// </summary>
	static string PathOf(Transform aTransform)
	{
		if (aTransform == null)
		{
			return "nothing";
		}
		return aTransform.parent != null && aTransform.parent.GetComponent<UIRoot>() == null && aTransform.parent.name != "Anchor"
			? PathOf(aTransform.parent) + "/" + aTransform.name : aTransform.name;
	}
}
