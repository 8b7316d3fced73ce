/*
 * Editor panel that binds sliders to the boss's health, animation and bullet multipliers, creates
 * one info row per child module, and rebalances health shares between modules. A share is a
 * module's fraction of the boss's total health. Each share is kept between minDistH and maxDistH,
 * where maxDistH is what remains after the minimum is reserved for every other module. Locked rows
 * keep their share, paired modules move together, and GetConfig exports everything as JSON.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class MGBossEdit_BossInfo : MonoBehaviour
{
	public	Text	txtSliderHP;
	public	Text	txtSliderAnim;
	public	Text	txtSliderBullet;
	public	Slider	sliderHP;
	public	Slider	sliderAnim;
	public	Slider	sliderBullet;
	public	MGBossController boss;
	public	MGBossEdit_ModuleInfo[] moduleInfos;
	public	GameObject	prefabModInfo;
	public	InputField	ifExport;
	private	float		maxDistH;
	private	float		minDistH = 0.01f;

    void Start()
    {
		if (boss == null)
		{
			boss = GetComponentInChildren<MGBossController>();
		}
		moduleInfos = new MGBossEdit_ModuleInfo[boss.childModules.Length];
		if (prefabModInfo == null)
		{
			prefabModInfo = Resources.Load<GameObject>("MG/MGModuleInfo");
		}
		// For example, 5 modules give 1 - 4 * 0.01 = 0.96.
		maxDistH = 1f - ((moduleInfos.Length - 1) * minDistH);
		for (int i = 0; i < moduleInfos.Length; i++)
        {
			MGBossEdit_ModuleInfo modInfo = Instantiate(prefabModInfo).GetComponent<MGBossEdit_ModuleInfo>();
			modInfo.transform.SetParent(transform);
			moduleInfos[i] = modInfo;
			modInfo.bossInfo = this;
			modInfo.module = boss.childModules[i];
			modInfo.minHP = minDistH;
			// A module with n paired modules starts with maxDistH / n as its ceiling.
			modInfo.maxHP = (maxDistH / (modInfo.module.pairedModules.Length > 0? modInfo.module.pairedModules.Length : 1));
		}
    }

	public	MGBossEdit_ModuleInfo	GetInfoFromMod(MGBaseModule mod)
	{
		foreach (MGBossEdit_ModuleInfo modInfo in moduleInfos)
		{
			if (modInfo.module == mod)
			{
				return modInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// Locked rows add their share above the minimum to sumLocked. Unlocked paired rows are grouped
	/// so that each group is counted once, and other unlocked rows count as solo. Sliders can move
	/// only with two groups, two solos, or one group and one solo; otherwise every slider is
	/// disabled.
	/// </summary>
	public	void	OnModuleLock()
	{
		float sumLocked = 0f;
		bool isNoAdjustable = false;
		List<List<MGBossEdit_ModuleInfo>> pairModules = new List<List<MGBossEdit_ModuleInfo>>();
		int soloModules = 0;

		foreach (MGBossEdit_ModuleInfo modInfo in moduleInfos)
		{
			if (modInfo.toggleLock.isOn)
			{
				sumLocked += modInfo.module.parentHealthShare - minDistH;
			}
			else if (modInfo.module.pairedModules.Length > 0)
			{
				bool isAlreadyAdded = false;
				foreach (List<MGBossEdit_ModuleInfo> pairInfos in pairModules)
				{
					if (pairInfos.Contains(modInfo))
					{
						isAlreadyAdded = true;
						break;
					}
				}
				if (!isAlreadyAdded)
				{
					List<MGBossEdit_ModuleInfo> addPair = new List<MGBossEdit_ModuleInfo>();
					addPair.Add(modInfo);
					foreach (MGBaseModule pairMod in modInfo.module.pairedModules)
					{
						addPair.Add(GetInfoFromMod(pairMod));
					}
					pairModules.Add(addPair);
				}
			}
			else
			{
				soloModules++;
			}
		}
		isNoAdjustable = (pairModules.Count < 2 && soloModules == 0) || 
			(pairModules.Count == 0 && soloModules < 2);
		if (isNoAdjustable)
		{
			foreach (MGBossEdit_ModuleInfo modInfo in moduleInfos)
			{
				modInfo.sliderHP.interactable = false;
			}
		}
		else
		{
			foreach (MGBossEdit_ModuleInfo modInfo in moduleInfos)
			{
				if (!modInfo.toggleLock.isOn)
				{
					modInfo.sliderHP.interactable = true;
				}
				modInfo.minHP = minDistH;
				// The ceiling is the free share divided among the group. For example, with no
				// locks, maxDistH 0.96 and a module with one pair: (0.96 + 0.01) / 2 = 0.485.
				// Locked rows keep their current interactable state.
				modInfo.maxHP = (maxDistH - sumLocked + (modInfo.module.pairedModules.Length > 0 ? modInfo.module.pairedModules.Length * minDistH : 0)) / (modInfo.module.pairedModules.Length > 0 ? modInfo.module.pairedModules.Length + 1 : 1);
			}
		}
	}

	/// <summary>
	/// The slider callbacks forward straight to the boss, and Update writes the boss's values back
	/// into the sliders every frame.
	/// </summary>
	public	void	OnSliderHPChange(float val)
	{
		boss.SetHPMult(val);
	}

	public	void	OnSliderAnimChange(float val)
	{
		boss.SetAnimSpeedMult(val);
	}

	public	void	OnSliderBulletChange(float val)
	{
		boss.SetBulletSpeedMult(val);
	}

	void Update()
    {
		if (boss != null)
		{
			sliderHP.Set(boss.healthMult);
			sliderAnim.Set(boss.animSpeedMult);
			sliderBullet.Set(boss.bulletSpeedMult);
			txtSliderHP.text = "TOTAL HP: " + boss.maxHp + " (" + (100f * boss.healthMult).ToString("F1") + "%)";
			txtSliderAnim.text = "ANIM SPD: " + (100f * boss.animSpeedMult).ToString("F1") + "%";
			txtSliderBullet.text = "BULLET SPD: " + (100f * boss.bulletSpeedMult).ToString("F1") + "%";
		}
	}

	/// <summary>
	/// Sets the module's share to hpPercent while keeping its current hp fraction as its max
	/// changes. Paired modules copy the same max and share, locked modules keep theirs, and the
	/// other unlocked modules split what remains in proportion to their old shares, each clamped to
	/// [minDistH, maxDistH].
	/// </summary>
	public	void	SetModuleHP(MGBossEdit_ModuleInfo moduleInfo, float hpPercent)
	{
		List<MGBossEdit_ModuleInfo> listModules = new List<MGBossEdit_ModuleInfo>(moduleInfos);
		MGBaseModule modChanged = moduleInfo.module;
		float currentHPPercent = modChanged.hp / modChanged.maxHp;
		modChanged.maxHp = hpPercent * boss.maxHp;
		modChanged.hp = currentHPPercent * modChanged.maxHp;

		float remainDist = 1f - hpPercent;

		// TOTAL OTHER MODULE HEALTH SHARE
		float totSharePercent = 1f - (modChanged.parentHealthShare * (1 + modChanged.pairedModules.Length));
		modChanged.parentHealthShare = hpPercent;

		listModules.Remove(moduleInfo);

		// Locked modules come out of both the remainder and the denominator; iterating backwards
		// lets entries be removed without skipping any.
		for (int i = listModules.Count - 1; i >= 0; i--)
        {
			MGBossEdit_ModuleInfo modInfo = listModules[i];
			if (modInfo.toggleLock.isOn)
            {
				remainDist -= modInfo.module.parentHealthShare;
				totSharePercent -= modInfo.module.parentHealthShare;
				listModules.Remove(modInfo);
			}
        }
		// Pairs are left out of the proportional pass because they are set directly below.
		for (int i = listModules.Count - 1; i >= 0; i--)
		{
			MGBossEdit_ModuleInfo modInfo = listModules[i];
			if (modChanged.pairedModules.Contains(modInfo.module))
			{
				listModules.Remove(modInfo);
			}
		}

		foreach (MGBaseModule pairedModule in modChanged.pairedModules)
        {
			currentHPPercent = pairedModule.hp / pairedModule.maxHp;
			pairedModule.maxHp = modChanged.maxHp;
			pairedModule.hp = currentHPPercent * pairedModule.maxHp;

			pairedModule.parentHealthShare = Mathf.Clamp(hpPercent, minDistH, maxDistH);
			remainDist -= hpPercent;
		}

		foreach (MGBossEdit_ModuleInfo modInfo in listModules)
		{
			hpPercent = Mathf.Clamp(remainDist * (modInfo.module.parentHealthShare) / totSharePercent, minDistH, maxDistH);
			currentHPPercent = modInfo.module.hp / modInfo.module.maxHp;
			modInfo.module.maxHp = hpPercent * boss.maxHp;
			modInfo.module.hp = currentHPPercent * modInfo.module.maxHp;
			modInfo.module.parentHealthShare = hpPercent;
		}
	}

	public	void	OnExport()
	{
		if (ifExport != null)
		{
			ifExport.text = GetConfig();
			Debug.Log(ifExport.text);
		}
	}

	/// <summary>
	/// Produces an object with hp, anim and bullet values and a modules object that maps each row's
	/// path to an object holding its share under hp.
	/// </summary>
	public	string	GetConfig()
	{
		JsonData data = new JsonData();
		data["hp"] = boss.healthMult;
		data["anim"] = boss.animSpeedMult;
		data["bullet"] = boss.bulletSpeedMult;
		data["modules"] = new JsonData();
		foreach(MGBossEdit_ModuleInfo info in moduleInfos)
        {
			string path = info.GetPath();
			JsonData dataModule = new JsonData();
			data["modules"][path] = dataModule;
			dataModule["hp"] = info.module.parentHealthShare;
		}
		return data.ToJson();
	}
}
