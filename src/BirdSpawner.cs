/*
 * Spawns birds in endless waves and makes them denser as a level timer climbs. Start restarts
 * scaled time, turns on the player's car and launches SpawnWaves. Update raises the timer 15 units
 * per scaled second, and at each threshold it widens the bird count range and shortens the wait
 * ranges. The coroutine reads those shared range fields again at the start of every wave, so a
 * level change takes effect from the next wave, not in the middle of one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdSpawner : MonoBehaviour
{
    public GameObject player;

    int Birds;

    public GameObject Bird;
    public Vector3 spawnValues;
    float spawnWait;
    float startWait;
    float waveWait;

    int rangeBirdsS;
    int rangeBirdsE;
    float rangeSpawnWaitS;
    float rangeSpawnWaitE;
    float rangeWaveWaitS;
    float rangeWaveWaitE;

    float startLevel;
    float nextLevel;
    int Level;

    void Start()
    {
        // WaitForSeconds and deltaTime both follow the time scale, so at 0 neither the waves nor
        // the level timer would advance.
        Time.timeScale = 1;
        player.GetComponent<CarControl>().start = true;

        Level = 1;
        startLevel = 0;
        nextLevel = 100;

        rangeBirdsS = 3;
        rangeBirdsE = 5;
        rangeSpawnWaitS = 1;
        rangeSpawnWaitE = 2;
        rangeWaveWaitS = 2.5f;
        rangeWaveWaitE = 5;

        startWait = 1;
        StartCoroutine(SpawnWaves());
    }

    private void Update()
    {
        startLevel+= 15 * Time.deltaTime;

        
        // The threshold grows 2.5 times each level (100, 250, 625), so at 15 a second the levels
        // come at about 7, 17 and 42 seconds.
        if (startLevel > nextLevel)
        {
            // The branch is chosen by the level before the increment below. After the five steps
            // of this first branch, the bird range is 3 to 10, the spawn wait 0.8 to 1.6 and the
            // wave wait 2 to 4 seconds. Past level 25 no branch matches and the ranges stay fixed.
            if(Level <= 5)
            {
                rangeBirdsE += 1;
                rangeSpawnWaitS += -0.04f;
                rangeSpawnWaitE += -0.08f;
                rangeWaveWaitS += -0.1f;
                rangeWaveWaitE += -0.2f;
            }
            else if(Level <= 10)
            {
                rangeBirdsS += 1;
                rangeSpawnWaitS += -0.04f;
                rangeSpawnWaitE += -0.08f;
                rangeWaveWaitS += -0.1f;
                rangeWaveWaitE += -0.2f;
            }
            else if (Level <= 15)
            {
                rangeBirdsE += 2;
                rangeSpawnWaitS += -0.04f;
                rangeSpawnWaitE += -0.08f;
                rangeWaveWaitS += -0.1f;
                rangeWaveWaitE += -0.2f;
            }
            else if (Level <= 20)
            {
                rangeBirdsS += 1;
                rangeSpawnWaitS += -0.04f;
                rangeSpawnWaitE += -0.08f;
                rangeWaveWaitS += -0.1f;
                rangeWaveWaitE += -0.2f;
            }
            else if (Level <= 25)
            {
                rangeBirdsS += 1;
                rangeBirdsE += 2;
                rangeSpawnWaitS += -0.02f;
                rangeSpawnWaitE += -0.04f;
                rangeWaveWaitS += -0.05f;
                rangeWaveWaitE += -0.1f;
            }
            Level += 1;
            Debug.Log("Level: " + Level);
            nextLevel += nextLevel * 1.5f;
        }
    }

    IEnumerator SpawnWaves()
    {
        yield return new WaitForSeconds(startWait);
        while (true)
        {
            // Each wave draws Birds, spawnWait and waveWait from the current ranges, so level
            // changes reach it. The int overload excludes the upper bound, so 3 to 5 gives only
            // 3 or 4 birds.
            Birds = Random.Range(rangeBirdsS,rangeBirdsE);
            spawnWait = Random.Range(rangeSpawnWaitS, rangeSpawnWaitE);
            waveWait = Random.Range(rangeWaveWaitS, rangeWaveWaitE);
            for (int i = 0; i < Birds; i++)
            {
                // Height comes from a float range that includes both ends, so with spawnValues.y
                // of 4 the birds appear between -3 and 4.
                Vector3 spawnPosition = new Vector3(spawnValues.x, Random.Range(-spawnValues.y + 1, spawnValues.y), spawnValues.z);
                Quaternion spawnRotation = Quaternion.identity;
                Instantiate(Bird, spawnPosition, spawnRotation);
                yield return new WaitForSeconds(spawnWait);
            }
            yield return new WaitForSeconds(waveWait);
        }
    }
}
