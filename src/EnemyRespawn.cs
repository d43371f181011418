using UnityEngine;
using System.Collections.Generic;

public class EnemyRespawn : MonoBehaviour {

    public static EnemyRespawn e;

    //crates, crosses and other things the player breaks, brought back on respawn
    public List<GameObject> bowCrates = new List<GameObject>();

    void Awake()
    {
        e = this;
    }

    public void RespawnEnemies()
    {
        for (int i = 0; i < bowCrates.Count; i++)
        {
            bowCrates[i].SetActive(true);
        }
    }
}
