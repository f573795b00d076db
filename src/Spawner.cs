using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on each child of an Enemyspawner group; while the group is active it keeps up to
/// MaxSpwawn copies of Enemy alive at its position, one at a time, Delay seconds apart.
/// </summary>
public class Spawner : MonoBehaviour {

    public GameObject Enemy;

    // Set per level by GameController.Start.
    public int MaxSpwawn;

    public float Delay = 3f;

    List<GameObject> spawned = new List<GameObject>();
    float nextSpawn;

    void Update () {
        spawned.RemoveAll(enemy => enemy == null);
        if (spawned.Count < MaxSpwawn && Time.time >= nextSpawn)
        {
            spawned.Add(Instantiate(Enemy, transform.position, Quaternion.identity));
            nextSpawn = Time.time + Delay;
        }
    }
}
