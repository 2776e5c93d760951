using UnityEngine;

/// <summary>
/// One talent of the upgrade menu. Count is the number of owned levels: n owns levels 0 to n-1.
/// Name is also the PlayerPrefs key of Count.
/// </summary>
public class Talent
{
	public int Num;
	public string Name;
	public int Count;

	public Talent(int num, int count)
	{
		Num = num;
		Name = StaticData.NameTalents[num];
		Count = count;
	}

	/// <summary>
	/// True when the level before is owned; level 0 needs nothing.
	/// </summary>
	public bool RequiresLevelWithNewCheck(int level)
	{
		return Count >= level;
	}

	/// <summary>
	/// Buys the level if it is the next one and the money is enough, saves the count and shows
	/// the panel again, now reading "Bought". Otherwise nothing changes.
	/// </summary>
	public void GetEffects(int level)
	{
		// Count == level: this level is not owned yet and the one before is.
		if (Count != level || MenuController.Instance.Money < StaticData.CostTalents[level])
		{
			return;
		}
		MenuController.Instance.Money -= StaticData.CostTalents[level];
		Count = level + 1;
		PlayerPrefs.SetInt(Name, Count);
		ChangePlayerPrefs.Instance.IsChange = true;
		MenuController.Instance.SetBuyTalentPanel(Num, level);
	}
}
