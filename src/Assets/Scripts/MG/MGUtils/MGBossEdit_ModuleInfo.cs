/*
 * Drives one row of a boss-editing panel for a single boss module. It labels the row and pins it
 * to the module's world position. Each frame it copies the module's health share onto a slider.
 * Slider edits and lock toggles go to the owning bossInfo. Locking a row also locks the rows of
 * the paired modules found in bossInfo.moduleInfos. GetPath builds the module's hierarchy path up
 * to the boss and caches it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MGBossEdit_ModuleInfo : MonoBehaviour
{
    public MGBossEdit_BossInfo bossInfo;
    public MGBaseModule module;
    public MGStickGUItoWorld sticker;
    public Toggle toggleLock;
    public Slider sliderHP;
    public Text txtInfo;
    public string mName;

    public float minHP = 0.01f;
    public float maxHP = 1f;

    public string path;

    // Use this for initialization
    void Start()
    {
        // Strips every "flash" from the object name and upper-cases the rest; e.g. "flashGunL"
        // becomes "GUNL".
        mName = module.name.Replace("flash", string.Empty).ToUpper();

        if (sticker == null)
        {
            sticker = gameObject.AddComponent<MGStickGUItoWorld>();
        }
        sticker.targetWorldObject = module.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (module != null)
        {
            // The percentage is this module's maxHp over the boss controller's maxHp; e.g. 250 of
            // 1000 shows "HP: 250 (25.0%)".
            txtInfo.text = "<color=#00ffff>" + mName + "</color>\n"
                            + "HP: " + module.maxHp.ToString("F0") + " (" + (100f * module.maxHp / module.parentBossController.maxHp).ToString("F1") + "%)";
            // Passing false skips onValueChanged, so this per-frame refresh does not re-enter
            // OnSliderHPChange.
            sliderHP.Set(module.parentHealthShare, false);
        }
    }

    public void OnToggleLock(bool val)
    {
        sliderHP.interactable = !val;

        // Set Paired Module
        foreach(var pairedModule in module.pairedModules)
        {
            foreach(var moduleInfo in bossInfo.moduleInfos)
            {
                if (moduleInfo.module == pairedModule)
                {
                    // Paired rows are set without callbacks, so their own OnToggleLock does not
                    // run and pairing does not recurse.
                    moduleInfo.toggleLock.Set(val, false);
                    moduleInfo.sliderHP.interactable = !val;
                    break;
                }
            }
        }

        bossInfo.OnModuleLock();
    }

    public void OnSliderHPChange(float val)
    {
        // Out-of-range values are clamped and written back silently; e.g. 0 becomes 0.01 before
        // SetHP.
        if (val < minHP || val > maxHP)
        {
            val = Mathf.Clamp(val, minHP, maxHP);
            sliderHP.Set(val, false);
        }
        SetHP(val);
    }

    public void SetHP(float percentage)
    {
        if (bossInfo != null)
        {
            bossInfo.SetModuleHP(this, percentage);
        }
    }

    public string GetPath()
    {
        if (string.IsNullOrEmpty(path))
        {
            path = module.name;
            // Each step prepends the parent's name until cur reaches the boss or the root, so the
            // boss name ends up first, e.g. "Boss/Arm/GunL". The result is cached in path and not
            // rebuilt later.
            for (var cur = module.transform; cur != bossInfo.boss.transform && cur.parent != null; cur = cur.parent)
            {
                path = cur.parent.name + "/" + path;
            }
        }
        return path;
    }
}
