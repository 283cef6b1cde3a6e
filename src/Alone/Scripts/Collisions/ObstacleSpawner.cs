using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While canSpawn is set, spawns either the enemy prefab or a random Resources obstacle at one of
/// spawnPositions on a countdown.
/// </summary>
public class ObstacleSpawner : MonoBehaviour
{
    #region Public fields

    /// <summary>
    /// Path to preWarmed obstacle object directory in Resources
    /// </summary>
    public string obstaclePath = string.Empty;

    /// <summary>
    /// List of spawn positions
    /// </summary>
    public List<Transform> spawnPositions = new List<Transform>();

    /// <summary>
    /// Default time to next spawn in seconds
    /// </summary>
    public float maxDefaultTimeToNextSpawn = 7f;

    /// <summary>
    /// Force applied to spawned obstacles
    /// </summary>
    public float force = 2f;

    /// <summary>
    /// Randomize scaling obstacles on spawn
    /// </summary>
    public bool randomizeScale = true;

    /// <summary>
    /// Min & Max scaling
    /// </summary>
    public Vector2 minScale = Vector2.one;
    public Vector2 maxScale = Vector2.one;
    #endregion

    #region Enemy maker
    public Transform enemy;
    #endregion
    #region Private fields

    /// <summary>
    /// Spawn position
    /// </summary>
    private Vector3 kSpawnPosition = new Vector3(10000f, 10000f, 10000f);

    #endregion

    #region Const values
    private const int kSimpleShapeObstaclesCount = 6;
    #endregion
    
    private void OnEnable()
    {
        GameCommunication.GamePause += HandleGamePause;
        GameCommunication.GameUnpause += HandleGameUnpause;

        // Runs from 1 while below 6, so it adds obstaclePath + "1" through obstaclePath + "5".
        // Each enable appends them again, and each path stays equally likely.
        for (int i = 1; i < kSimpleShapeObstaclesCount; i++)
        {
            obstacleToSpawn.Add(obstaclePath + i);
        }

        // Draws a per-spawner base between half and all of the value, e.g. 7 gives 3.5 to 7. The
        // field itself is overwritten, so a later enable draws from the already drawn value.
        maxDefaultTimeToNextSpawn = Random.Range(maxDefaultTimeToNextSpawn / 2, maxDefaultTimeToNextSpawn);
        
        // The first spawn waits the full drawn base.
        timeToNextSpawn = maxDefaultTimeToNextSpawn;
    }

    private void OnDisable()
    {
        GameCommunication.GamePause -= HandleGamePause;
        GameCommunication.GameUnpause -= HandleGameUnpause;
    }

    private void FixedUpdate()
    {        
        if (canSpawn)
        {
            timeToNextSpawn -= Time.fixedDeltaTime;
            if (timeToNextSpawn <= 0f)
            {
                canSpawn = false;
                Spawn();

                // Next wait is half the base plus difficulty times half the base. With base 6:
                // difficulty 0 gives 3 s, 0.5 gives 4.5 s, 1 gives 6 s.
                timeToNextSpawn = maxDefaultTimeToNextSpawn / 2 + (GameCommunication.GetSpawnDificulty()*maxDefaultTimeToNextSpawn/2);
                
                canSpawn = true;             
            }
        }
    }

    #region Public methods
    /// <summary>
    /// Start spawning
    /// </summary>
    public void StartSpawningSequence()
    {
        Debug.Log("Spawning Sequence started!");
        canSpawn = true;
    }

    /// <summary>
    /// Stop spawning
    /// </summary>
    public void StopSpawningSequence()
    {
        canSpawn = false;
    }

    /// <summary>
    /// Spawn Obstacle
    /// </summary>
    public void Spawn()
    {
        if (enemy != null)
        {
            // When enemy is set, the obstacle branch never runs and the enemy keeps its prefab
            // rotation.
            Instantiate(enemy, spawnPositions[NextPositionIndex()].position, enemy.rotation);
        }
        else
        {
            GameObject speedObstacle = CreateObstacle();
		
            if (randomizeScale)
            {
                // Uniform scale drawn between minScale.x and minScale.y; z stays 1.
                float scale = Random.Range(minScale.x, minScale.y);
                speedObstacle.transform.localScale = new Vector3(scale, scale, 1);
            }
		
            // Position must be set before MoveInWorldSpace, because the push direction is taken
            // from the current position toward the hero.
            speedObstacle.GetComponent<ObstacleObject>().Body2D.transform.position = spawnPositions[NextPositionIndex()].position;
            speedObstacle.GetComponent<ObstacleObject>().MoveInWorldSpace(force);
        }
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Get next index for spawn positions
    /// </summary>
    /// <returns></returns>
    private int NextPositionIndex()
    {
        // The int overload excludes the max, giving 0 to Count - 1. With an empty list this
        // returns 0 and the caller's indexer throws.
        int index = Random.Range(0, spawnPositions.Count);

        //Check for use last index and re-get index
        if (index == lastSpawnIndex && spawnPositions.Count > 1)
            return NextPositionIndex();

        //Save last index
        lastSpawnIndex = index;

        return lastSpawnIndex;
    }
	
    /// <summary>
    /// Create obstacle in random object range
    /// </summary>
    /// <returns></returns>
    private GameObject CreateObstacle()
    {
        string path = obstacleToSpawn[Random.Range(0,obstacleToSpawn.Count)];
		
        // Created at the far kSpawnPosition so it is out of view until Spawn moves it.
        return Instantiate(Resources.Load<GameObject>(path), kSpawnPosition, Quaternion.identity) as GameObject;
    }

    /// <summary>
    /// Get 2d hero position
    /// </summary>
    /// <returns></returns>
    private Vector2 GetHeroPosition()
    {
        return new Vector2(GameController.instance.hero.transform.position.x, GameController.instance.hero.transform.position.y);
    }

    private void HandleGameUnpause()
    {
        // Unpausing sets canSpawn whether or not spawning had been started.
        canSpawn = true;
    }

    private void HandleGamePause()
    {
        canSpawn = false;
    }
    #endregion
    #region variables
    /// <summary>
    /// False at first, so nothing spawns until StartSpawningSequence or an unpause.
    /// </summary>
    bool canSpawn = false;
    float timeToNextSpawn;
	
    /// <summary>
    /// -1 so the first pick is never rerolled.
    /// </summary>
    int lastSpawnIndex = -1;

    List<string> obstacleToSpawn = new List<string>();
    #endregion
}
