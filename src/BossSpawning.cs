/*
 * Spawns each of two boss prefabs at this object's position, at most once per component instance,
 * because a flag per boss turns repeat calls into no-ops.
 */
using UnityEngine;

public class BossSpawning : MonoBehaviour
{
    private bool firstSpawned = false;
    private bool secondSpawned = false;

    public GameObject firstBoss;
    public GameObject secondBoss;

    // Update is called once per frame
    void Update()
    {

    }

    public void SpawnFirst()
    {
        if (!firstSpawned)
        {
            // The boss gets identity rotation, not this object's rotation.
            Instantiate(firstBoss, transform.position, Quaternion.identity);
            firstSpawned = true;
        }
    }

    public void SpawnSecond()
    {
        if (!secondSpawned)
        {
            Instantiate(secondBoss, transform.position, Quaternion.identity);
            secondSpawned = true;
        }
    }
}
