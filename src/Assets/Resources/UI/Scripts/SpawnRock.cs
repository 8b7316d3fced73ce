using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A wave of falling stones: each stone of the data file (Resources "DataEnemy/{nameData}", StoneObject entries)
// comes from the "Rock" pool after its delay; the wave ends when the last stone is gone.
public class SpawnRock : BaseSpawner
{
    public string nameData;

    private StoneObject[] stones;

    private readonly List<Stone> spawned = new List<Stone>();

    private bool started;

    private int pending;

    private void Awake()
    {
        stones = SpawnEnemy.loadData<StoneObject[]>(nameData);
    }

    public override void StartSpawn()
    {
        started = true;
        pending = stones.Length;
        foreach (StoneObject stone in stones)
        {
            StartCoroutine(Spawn(stone));
        }
    }

    private IEnumerator Spawn(StoneObject data)
    {
        yield return new WaitForSeconds(data.delayTime);
        Stone stone = PoolUtils.Spawn<Stone>("Rock", new Vector3(data.x, data.y, 0f), Quaternion.identity);
        stone.SetInfo(data.type, data.hp, data.speed, data.isDrop, data.percentDrop, data.point);
        spawned.Add(stone);
        pending--;
    }

    private void Update()
    {
        if (!started || pending > 0 || GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        if (spawned.TrueForAll(s => s == null || !s.gameObject.activeInHierarchy))
        {
            Destroy(gameObject);
        }
    }
}
