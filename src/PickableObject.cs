/*
 * When a press on this object is released, it grants one random reward (gems, life or gold,
 * weighted by the three share fields) and then hides itself.
 */
using System;
using UnityEngine;

public class PickableObject : MonoBehaviour
{
	[SerializeField]
	protected int diamondShare = 1;

	[SerializeField]
	protected int healthShare = 1;

	[SerializeField]
	protected int goldShare = 1;

	[SerializeField]
	protected int diamondValue = 1;

	[SerializeField]
	protected int healthValue = 1;

	[SerializeField]
	protected int goldValue = 10;

	protected void OnPress(bool isDown)
	{
		if (!isDown)
		{
			this.DeliverReward();
			base.gameObject.SetActive(false);
		}
	}

	protected void DeliverReward()
	{
		int totalShare = this.diamondShare + this.healthShare + this.goldShare;
		// If all shares are zero, no reward is given, but OnPress still hides the object.
		if (totalShare == 0)
		{
			return;
		}
		// The integer Random.Range excludes its upper end, so roll runs from 1 to totalShare. With
		// shares 1, 1 and 1, a roll of 1 gives gems, 2 gives life and 3 gives gold.
		int roll = UnityEngine.Random.Range(1, totalShare + 1);
		int gemsLimit = 1 + this.diamondShare;
		AccrualAction accrual = new AccrualAction();
		if (roll < gemsLimit)
		{
			accrual.attributeType = AccrualAction.AttributeType.Gems;
			accrual.value = this.diamondValue;
		}
		else if (roll < gemsLimit + this.healthShare)
		{
			accrual.attributeType = AccrualAction.AttributeType.Life;
			accrual.value = this.healthValue;
		}
		else
		{
			accrual.attributeType = AccrualAction.AttributeType.Gold;
			accrual.value = this.goldValue;
		}
		XTDDebug.Log("Pickup " + base.name + ": " + accrual.attributeType + " +" + accrual.value);
		accrual.Do();
	}
}
