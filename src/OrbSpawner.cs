/*
 * Spawns one OrbPrefab copy at a random whole-number point every 1/SpawnRate seconds, timed
 * against game time in Update.
 */
using UnityEngine;

public class OrbSpawner : MonoBehaviour
{
    public GameObject OrbPrefab;
    public float SpawnRate = 1f;
    public float SpawnTime;
    private Vector2 spawnPlace;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time >= SpawnTime)
        {
            // With SpawnRate 2 the next spawn comes 0.5 s later.
            SpawnTime = Time.time + 1f / SpawnRate;
            Spawn();
        }

    }

    void Spawn()
    {
        System.Random random = new System.Random();
        // The upper bound of Next is exclusive, so x falls in -8..7 and y in -4..3.
        spawnPlace.x = random.Next(-8, +8);
        spawnPlace.y = random.Next(-4, +4);
        Instantiate(OrbPrefab, spawnPlace, transform.rotation);
    }
}
