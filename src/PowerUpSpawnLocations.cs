/*
 * Decides whether a destroyed block drops a powerup. It picks a random position among
 * levelSetup.FinalGameObjects and spawns only if the block stands exactly there. The spawn goes
 * out through OnPowerUpSpawn, which this component also handles by instantiating a random prefab
 * at that position, so every other listener of that event sees each spawn too.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUpSpawnLocations : MonoBehaviour
{
    [SerializeField] LevelSetupCalculations levelSetup;
    private List<GameObject> spawnedObjects;
    [SerializeField] private List<GameObject> powerUpPrefabs;
    private Vector3 spawnLocation;

    // gets all spawn positions and adds them to list
    private List<Vector3> GetAllSpawnPositions()
    {
        List<Vector3> spawnPositions = new List<Vector3>();
        // The list is read fresh on each call, so the positions follow whatever levelSetup holds
        // at that moment.
        spawnedObjects = levelSetup.FinalGameObjects;
        print("usao");

        foreach (GameObject gameObject in spawnedObjects)
        {
            print("usao2");
            Vector3 position = gameObject.transform.position;
            spawnPositions.Add(position);
        }

        return spawnPositions;
    }

    // grabs a random spawn position from the list
    private Vector3 GetOneRandomSpawnPosition()
    {
        List<Vector3> spawnPositions = GetAllSpawnPositions();

        if (spawnPositions.Count == 0)
        {
            Debug.LogWarning("List is empty!");
            // An empty list yields Vector3.zero, so in that case only a block at the origin can
            // spawn a powerup.
            return Vector3.zero;
        }

        int randomIndex = Random.Range(0, spawnPositions.Count);
        return spawnPositions[randomIndex];
    }

    public void SpawnPowerUpWhenCorrectBlockIsDestroyed(GameObject destroyedBlock)
    {


        // With N blocks at distinct positions, a given block spawns with chance 1 in N. Vector3
        // equality tolerates only tiny float differences.
        if (destroyedBlock.transform.position == GetOneRandomSpawnPosition())
        {
            print("spawned");
            spawnLocation = destroyedBlock.transform.position;
            SpawnPowerUp();
        }
    }

    private void SpawnPowerUp()
    {
        EventManager.GameEvents.OnPowerUpSpawn?.Invoke(spawnLocation);
    }

    private void InstantiatePowerUp(Vector3 spawnPosition)
    {
        Instantiate(powerUpPrefabs[RandomPowerUp()], spawnPosition, Quaternion.identity);
    }

    private int RandomPowerUp()
    {
        return Random.Range(0, powerUpPrefabs.Count);
    }

    private int CoinFlip()
    {
        return Random.Range(0, 1);
    }

    private void OnEnable()
    {
        EventManager.GameEvents.OnPowerUpSpawn += InstantiatePowerUp;
    }

    private void OnDisable()
    {
        EventManager.GameEvents.OnPowerUpSpawn -= InstantiatePowerUp;
    }
}
