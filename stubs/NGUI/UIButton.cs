// Stand-in for NGUI's UIButton (outside library): runs its onClick list when the object is clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Off when the button or its collider is disabled; setting it switches the collider (the button itself if it has none).</summary>
	public bool isEnabled
	{
		get
		{
			Collider box = GetComponent<Collider>();
			return enabled && (box == null || box.enabled);
		}
		set
		{
			Collider box = GetComponent<Collider>();
			if (box != null)
			{
				box.enabled = value;
			}
			else
			{
				enabled = value;
			}
		}
	}

	void OnClick()
	{
		if (isEnabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}
