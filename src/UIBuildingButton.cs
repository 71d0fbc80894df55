using System;
using UnityEngine;

/// <summary>
/// A button on the building panel's ring: a tower to build or upgrade to, selling the tower, or
/// opening a sealing. Angle is its place on the ring in degrees, counter-clockwise from the right.
/// </summary>
public class UIBuildingButton : MonoBehaviour
{
	public enum Type
	{
		Sale,
		Sealing,
		Tower
	}

	public UISprite icon;
	public UILabel labelCost;

	public event Action<UIBuildingButton> onClick;

	private Type buttonType;
	private TowerTypes towerType;
	private int cost;
	private float angle;

	public Type ButtonType
	{
		get { return buttonType; }
	}

	public TowerTypes TowerType
	{
		get { return towerType; }
	}

	/// <summary>
	/// Gold paid for a tower or a sealing, or gold refunded for a sale.
	/// </summary>
	public int Cost
	{
		get { return cost; }
	}

	public float Angle
	{
		get { return angle; }
	}

	public void Init(Type aType, TowerTypes aTowerType, int aCost, float anAngle, float aRadius)
	{
		buttonType = aType;
		towerType = aTowerType;
		cost = aCost;
		angle = anAngle;
		transform.localPosition = Quaternion.Euler(0f, 0f, anAngle) * new Vector3(aRadius, 0f, 0f);
		if (icon != null)
		{
			icon.spriteName = aType == Type.Tower ? aTowerType.ToString() : aType.ToString();
		}
		if (labelCost != null)
		{
			labelCost.text = aCost.ToString();
		}
		EventListener.Get(gameObject, aType == Type.Tower ? EventListener.Types.BuildButton : aType == Type.Sale ? EventListener.Types.SellButton : EventListener.Types.SealButton);
		gameObject.SetActive(true);
	}

	private void OnClick()
	{
		if (onClick != null)
		{
			onClick(this);
		}
	}
}
