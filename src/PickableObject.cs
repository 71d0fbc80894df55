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

	/// <summary>
	/// Reward is handed out and the object hidden on release only, not on press.
	/// </summary>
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
		// Shares are relative weights; a roll in 1..total picks one reward, e.g. weights 1,1,1
		// give each a one-in-three chance.
		int num = this.diamondShare + this.healthShare + this.goldShare;
		if (num == 0)
		{
			return;
		}
		int num2 = UnityEngine.Random.Range(1, num + 1);
		int num3 = 1;
		int num4 = num3 + this.diamondShare;
		AccrualAction accrual = new AccrualAction();
		if (num2 < num4)
		{
			accrual.attributeType = AccrualAction.AttributeType.Gems;
			accrual.value = this.diamondValue;
		}
		else if (num2 < num4 + this.healthShare)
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
