using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one Talent per StaticData.NameTalents entry and wires the talent level buttons.
/// </summary>
public class SystemTalents : MonoBehaviour
{
	public static SystemTalents Instance;

	public Dictionary<string, Talent> Talents;

	// Talents 0 to CountTalentsBranchAmmo-1 sit in the ammo branch, the rest in the tank branch.
	public int CountTalentsBranchAmmo = 5;
	// Single shot is owned from the start.
	public int StartCountModeAttack = 1;

	void Awake()
	{
		Instance = this;
	}

	public int getStats(string name)
	{
		return Talents[name].Count;
	}

	/// <summary>
	/// Reads every count from PlayerPrefs and gives each level button a listener that opens the
	/// buy panel for its talent and level.
	/// </summary>
	public void Initial()
	{
		Talents = new Dictionary<string, Talent>();
		string name;
		for (int t = 0; t < StaticData.NameTalents.Length; t++)
		{
			name = StaticData.NameTalents[t];
			int count = name == "ModeAttack" ? StartCountModeAttack : 0;
			if (PlayerPrefs.HasKey(name))
			{
				count = PlayerPrefs.GetInt(name);
			}
			Talents.Add(name, new Talent(t, count));
		}
		AddListeners(MenuController.Instance.ButtonsTalentsBranchAmmo, 0, CountTalentsBranchAmmo);
		AddListeners(MenuController.Instance.ButtonsTalentsBranchTank, CountTalentsBranchAmmo, StaticData.NameTalents.Length - CountTalentsBranchAmmo);
	}

	// Child t of a branch is talent first + t; child l of a talent is its level-l button.
	void AddListeners(Transform branch, int first, int count)
	{
		for (int t = 0; t < count; t++)
		{
			for (int l = 0; l < StaticData.CostTalents.Length; l++)
			{
				int talent = first + t;
				int level = l;
				branch.GetChild(t).GetChild(l).GetComponent<Button>().onClick.AddListener(() => MenuController.Instance.SetBuyTalentPanel(talent, level));
			}
		}
	}
}
