using UnityEngine;

/// <summary>
/// An upgrade pack in an upgrade list: how many of its upgrades are bought, and whether the next
/// one may be bought. A click shows the next upgrade in the panel's upgrade info.
/// </summary>
public class UIUpgradeButton : MonoBehaviour
{
	public UILabel labelLevel;
	public GameObject lockMark;

	private UIUpgradeList list;
	private int packLevel;

	public UIUpgradeList List
	{
		get { return list; }
	}

	public int PackLevel
	{
		get { return packLevel; }
	}

	/// <summary>
	/// The first upgrade of the pack not bought yet; 0 when all are.
	/// </summary>
	public int NextLevel
	{
		get
		{
			for (int level = 1; level <= list.GetUpgradeCount(packLevel); level++)
			{
				if (!list.HasUpgrade(packLevel, level))
				{
					return level;
				}
			}
			return 0;
		}
	}

	public void Init(UIUpgradeList aList, int aPackLevel)
	{
		list = aList;
		packLevel = aPackLevel;
		EventListener.Get(gameObject, aList.ButtonType);
		Refresh();
	}

	public void Refresh()
	{
		int count = list.GetUpgradeCount(packLevel);
		int nextLevel = NextLevel;
		if (labelLevel != null)
		{
			labelLevel.text = (nextLevel > 0 ? nextLevel - 1 : count) + "/" + count;
		}
		if (lockMark != null)
		{
			lockMark.SetActive(nextLevel > 0 && !list.CanUpgrade(packLevel, nextLevel));
		}
	}

	/// <summary>
	/// Buys the next upgrade with the profile's experience points, if it may be bought and paid.
	/// </summary>
	public bool Buy()
	{
		Profile profile = ProfileManager.CurrentProfile;
		int level = NextLevel;
		if (profile == null || level == 0 || !list.CanUpgrade(packLevel, level) || profile.ExperiencePoints < list.GetCost(packLevel, level))
		{
			return false;
		}
		profile.ExperiencePoints -= list.GetCost(packLevel, level);
		list.Unlock(packLevel, level);
		GameEventManager.Notify(new UpgradeEvent(list.UpgradeType));
		return true;
	}

	private void OnClick()
	{
		list.Select(this);
	}
}
