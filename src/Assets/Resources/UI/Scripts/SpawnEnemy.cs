/*
 * Spawns a wave of enemies described by two parallel JSON arrays in Resources:
 * "DataEnemy/<nameData>" for stats and "DataEnemy/Paths/<nameData>" for flight paths. Start loads
 * both and deactivates the object. StartSpawn, which can run only once the object is active again
 * because StartCoroutine needs an active GameObject, builds each enemy's stats and path from entry
 * i of both arrays and starts one delayed spawn coroutine per enemy. HP comes from the data or
 * from a forced value, plus a bonus that depends on the mode. The static count is set to the enemy
 * total, and Update destroys the spawner during Playing once count is zero or less.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using JsonFx.Json;

public class SpawnEnemy : BaseSpawner
{
    /// <summary>
    /// count is static, so every SpawnEnemy shares one counter, and each StartSpawn overwrites it.
    /// </summary>
    public static int count;

    private float sec;
    [HideInInspector]
    public bool startCheckEnd = false;

    public string nameData;
    public bool checkMove = false;
    public bool nowEndMove = false;
    public float timedelayMoveEndless = 5f;
    [Range(0f, 3f)]
    public float randomTimeShot = 0;    

    private Transform mTransform;

    private int forceHP = 0;

    private JsonData eData;
    private JsonData ePathData;

    // Endless Specifications
    private int levelEndless;
    private int hpBonus; // HP ở preset
    private float speedBullBonus;

    void Awake()
    {
        mTransform = transform;

    }
    void Start()
    {
        eData = loadData(nameData); 
        ePathData = loadData("Paths/" + nameData);

        // Parsing reads ePathData[i] for every index of eData, so a path array with fewer entries
        // throws during StartSpawn.
        if (eData.Count != ePathData.Count)
        {
            BPDebug.LogMessage("================ Cần xem lại Data, Level này bị lỗi: " + nameData);
        }


        gameObject.SetActive(false);
    }

    public override void StartSpawn()
    {
        CheckCustomizeHP();

        count = eData.Count;
        for (int i = 0; i < eData.Count; i++)
        {
            EnemyObject ene = new EnemyObject();
            EnemyFlyObject eneFly = new EnemyFlyObject();
            ene.hp = Int32.Parse(eData[i]["Hp"].ToString());
            ene.pointForDie = Int32.Parse(eData[i]["point"].ToString());
            ene.dropBonus = Boolean.Parse(eData[i]["isDrop"].ToString());
            ene.percentBonus = Int32.Parse(eData[i]["percentDrop"].ToString());
            ene.isFire = Boolean.Parse(eData[i]["isFire"].ToString());
            ene.isLoop = Boolean.Parse(eData[i]["isLoop"].ToString());
            ene.timeLoop = float.Parse(eData[i]["timeLoop"].ToString());
            ene.delayStartFire = float.Parse(eData[i]["delayStartFire"].ToString());
            ene.speedBullet = float.Parse(eData[i]["speedBullet"].ToString());
            // The stat entry's key count decides which optional fields exist: 12 keys add the
            // shield fields, and 11 keys add isFrozenAttack.
            if (eData[i].Count == 12)
            {
                ene.isShield = Boolean.Parse(eData[i]["isShield"].ToString());
                ene.timeDelayShield = float.Parse(eData[i]["timeDelayShield"].ToString());
            }
            else if (eData[i].Count == 11)
            {
                ene.isFrozenAttack = Boolean.Parse(eData[i]["isFrozenAttack"].ToString());
            }
            if (eData[i].Keys.Contains("typeEnemy"))
            {
                ene.typeEnemy = Int32.Parse(eData[i]["typeEnemy"].ToString());
            }

            // The data bullet speed is clamped to the range 2 to 13, so 15 becomes 13 and 0.5
            // becomes 2. The clamp comes before speedBullBonus is added in SPawn.
            if (ene.speedBullet > 13)
            {
                ene.speedBullet = 13;
            }
            if (ene.speedBullet < 2)
            {
                ene.speedBullet = 2;
            }

            eneFly.isCuver = Boolean.Parse(ePathData[i]["isCuver"].ToString());
            eneFly.loopPath = Boolean.Parse(ePathData[i]["loopPath"].ToString());
            eneFly.delayTimeStart = float.Parse(ePathData[i]["delayTimeStart"].ToString());
            eneFly.durationMove = float.Parse(ePathData[i]["durationMove"].ToString());
            eneFly.hitTofly = Boolean.Parse(ePathData[i]["hitToFly"].ToString());
            eneFly.durationHit = float.Parse(ePathData[i]["durationHit"].ToString());
            eneFly.jumpToChar = Boolean.Parse(ePathData[i]["jumpToChar"].ToString());
            eneFly.delayJump = float.Parse(ePathData[i]["delayJump"].ToString());
            eneFly.moveToChar = Boolean.Parse(ePathData[i]["moveToChar"].ToString());
            eneFly.durationMoveToChar = float.Parse(ePathData[i]["durationMoveToChar"].ToString());
            eneFly.newType = Boolean.Parse(ePathData[i]["newType"].ToString());
            if (ePathData[i].Keys.Contains("flyEndless"))
            {
                eneFly.flyEndless = float.Parse(ePathData[i]["flyEndless"].ToString());
            }

            // totalPaths sets how many points are read. For example, 3 reads x0 to x2 and y0 to
            // y2, each point with z = 0.
            Vector3[] paths = new Vector3[Int32.Parse(ePathData[i]["totalPaths"].ToString())];
            for (int j = 0; j < paths.Length; j++)
            {
                float x = float.Parse(ePathData[i]["x" + j].ToString());
                float y = float.Parse(ePathData[i]["y" + j].ToString());
                Vector3 v = new Vector3(x, y, 0);
                paths[j] = v;
            }
            eneFly.paths = paths;

            //Đoạn này hơi lạ
            if (nowEndMove)
            {
                // With nowEndMove set, the coroutine wait becomes zero. The zero is also passed on
                // to StartFly as the start delay.
                eneFly.delayTimeStart = 0;
            }

            StartCoroutine(SPawn(ene, eneFly));
        }
        startCheckEnd = true;
    }

    private void CheckCustomizeHP()
    {
        if (GameManager.Instance.isTournament)
        {
            TourLevelInfo info = LevelManager.Instance.TourLevelInfo;
            if (info != null)
            {
                // A non-zero bossHP takes priority over enemyHP. Both are cast to int and stored
                // as forceHP, which replaces the data HP for every enemy.
                if (info.bossHP != 0)
                    ForceChangeHP((int)info.bossHP);
                else
                    ForceChangeHP((int)info.enemyHP);
            }
        }
        else if (GameManager.Instance.endless || GameManager.Instance.multiPlayer || GameManager.Instance.fourPvP)
        {
            // The CP range is shifted down by one to give a zero-based league index.
            int leagueTest = (int)RoomManager.CalcCPRange()-1;
            ChangeConfigHPAndSpeed(LevelManager.Instance.GetWave(), leagueTest);
        }
    }


    public void ChangeConfigHPAndSpeed(int lvl, int leagueIndex)
    {
        // Chỉ số level Endless đi từ level 1
        levelEndless = lvl;

        // Integer division sets the steps. With lvl 7 and league 1, the bonus is (7 / 3) × 2 = 4.
        // With lvl 25 and league 1, it is (25 / 10) × 4 + 2 × 3 = 14. Levels 1 and 2 get 0.
        if (lvl < 10)
        {
            hpBonus = (lvl / 3) * (leagueIndex + 1);
        }
        else
        {
            hpBonus = (lvl / 10) * (leagueIndex + 3) + (leagueIndex + 1) * 3;
        }
    }

    // Gọi từ Tournament, sẽ ghi đè luôn cái HP của File Data CSV
    public void ForceChangeHP(int enemyHP)
    {
        forceHP = enemyHP;
    }

    public void ReplaceHP(int hp)
    {

    }


    IEnumerator SPawn(EnemyObject ene, EnemyFlyObject eneFly)
    {
        // Each enemy waits its own delayTimeStart, so all coroutines start together and the
        // enemies appear staggered.
        yield return new WaitForSeconds(eneFly.delayTimeStart);
        Vector3 posSpawn = new Vector3(8, 0, 0);
        // Every enemy comes from the "EnemyNew" pool at (8, 0, 0). Setting the parent afterward
        // keeps that world position.
        Transform trans = PoolUtils.Spawn("EnemyNew", posSpawn, mTransform.rotation);
        trans.parent = mTransform;

        EnemyFly enemyFly = trans.GetComponent<EnemyFly>();
        Enemy enemy = trans.GetComponent<Enemy>();
        // hpBonus is added in both cases. With forceHP 50 and hpBonus 4, every enemy gets 54
        // whatever its data HP.
        enemy.SetInfo(forceHP == 0 ? ene.hp + hpBonus : forceHP + hpBonus, ene.percentBonus, ene.pointForDie,
            ene.delayStartFire, ene.speedBullet + speedBullBonus, ene.isFire, ene.isLoop, ene.timeLoop, ene.isShield, ene.timeDelayShield, ene.isFrozenAttack, ene.typeEnemy, randomTimeShot);

        enemyFly.StartFly(eneFly.paths, eneFly.loopPath, eneFly.isCuver, eneFly.durationMove, eneFly.hitTofly,
            eneFly.durationHit, eneFly.jumpToChar, eneFly.delayJump, eneFly.moveToChar, eneFly.durationMoveToChar, eneFly.newType, eneFly.delayTimeStart, eneFly.flyEndless, timedelayMoveEndless);

        if (checkMove)
        {
            enemy.StartNew(eneFly.durationMove, 0);
        }
        else
        {
            enemy.StartNew(0, 0);
        }

    }

    void Update()
    {
        if (startCheckEnd)
        {
            if (GameManager.state == GameManager.State.Playing && count <= 0)
            {
                Destroy(gameObject);
            }
        }
    }


    public static JsonData loadData(string fileName)
    {
        TextAsset data = Resources.Load("DataEnemy/" + fileName) as TextAsset;

        // This returns null when no TextAsset exists at the path. Start reads .Count on the result
        // right away, so the asset must exist.
        if (data != null)
        {
            return JsonMapper.ToObject(data.text);
        }

        return null;
    }

    public static T loadData<T>(string fileName)
    {        
        TextAsset data = Resources.Load("DataEnemy/" + fileName) as TextAsset;

        // The generic overload has no null check and deserializes the asset text with JsonFx's
        // JsonReader instead of LitJson.
        return JsonReader.Deserialize<T>(data.ToString());
    }
}
