/*
 * Spawns power-ups on a random timer once the game starts and applies their effects when
 * PowerUpActivated is called. Each spawn picks one of spawnPositions, skips it if a 2D ray finds
 * something on the Obstacle layer there, and reschedules itself either way. GameStart and GameEnd
 * turn the timer on and off. Effects act on GameController's hero, SoundManager and MenuScript.
 * Unlimited dash is the only timed effect, undone by FixedUpdate through BacktToNormal. Instance
 * is set in OnEnable so other scripts can call into it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpManager : MonoBehaviour
{

    #region Public fields	
    /// <summary>
    /// List of spawn positions
    /// </summary>
    public List<Transform> spawnPositions = new List<Transform>();
    /// <summary>
    /// Default time to next spawn in seconds
    /// </summary>
    public float maxDefaultTimeToNextSpawn = 7f;
    public Transform useTheForceEffect;
    public float unlimitedDashDuration = 3f;
    public float newDashDelay = 0.1f;
    
    #endregion

    #region Properties
    /// <summary>
    /// PowerUpManager static instance
    /// </summary>
    public static PowerUpManager Instance { get; private set; }
    #endregion

    #region Events

    public static event System.Action PowerUpCollected;

    #endregion


    #region Unity Methods
    private void OnEnable()
    {
        Debug.Log("Enabled");
	
        GameCommunication.GameEnd += HandleGameEnd;
        GameCommunication.GameStart += HandleGameStart;

        // Random.Range on floats includes both ends; with the default of 7, the first spawn comes
        // after 3.5 to 7 seconds.
        timeToNextSpawn = Random.Range(maxDefaultTimeToNextSpawn / 2, maxDefaultTimeToNextSpawn);

        timeToDashEnd = unlimitedDashDuration;
		
        Instance = this;
    }
	
    private void OnDisable()
    {
        GameCommunication.GameEnd -= HandleGameEnd;
        GameCommunication.GameStart -= HandleGameStart;
    }
	
    // Use this for initialization
    private void Start()
    {
        // The hero's dash delay at Start is the value BacktToNormal restores when an unlimited
        // dash ends.
        heroDashDelay = GameController.instance.hero.dashDelay;

    }
	
    private void FixedUpdate()
    {
        if (canSpawn)
        {
            timeToNextSpawn -= Time.fixedDeltaTime;
            if (timeToNextSpawn <= 0f)
            {
                // Spawn itself draws a new delay and sets canSpawn back to true, whether or not it
                // placed anything.
                canSpawn = false;
                Spawn();
            }
        }

        // Counts down only while both flags are set; collecting another dash before it expires
        // resets timeToDashEnd to the full duration.
        if (startPowerUpCountDown && startUnlimitedDashCountdown)
        {
            timeToDashEnd -= Time.fixedDeltaTime;
            if (timeToDashEnd <= 0f)
            {
                startPowerUpCountDown = false;
                timeToDashEnd = 0;
                BacktToNormal(PowerUpType.UNLIMITED_DASH);
            }

        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Start spawning
    /// </summary>
    public void StartSpawningSequence()
    {
        Debug.Log("DUPA");
        canSpawn = true;
    }

    /// <summary>
    /// Stop spawning
    /// </summary>
    public void StopSpawningSequence()
    {
        canSpawn = false;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Spawn Object
    /// </summary>
    /// 
	
    public void Spawn(){
		// player can't get points in obstacle (random was sometimes generating new point is obstacle, so we must check it)
        int index = NextPositionIndex ();
        Vector3 checkVector = spawnPositions[index].position;
        // The ray starts at z = -10 and runs toward +z for 1000 units, checking only the Obstacle
        // layer, so a hit means an obstacle covers this spot.
        checkVector.z = -10;
        var hit = Physics2D.Raycast(checkVector,Vector3.forward, 1000, 1 << LayerMask.NameToLayer("Obstacle"));
        
        if(hit.collider != null)
        {
            // A blocked spot cancels only this spawn, not the cycle: a new delay is drawn and
            // spawning continues.
            timeToNextSpawn = Random.Range(maxDefaultTimeToNextSpawn / 2, maxDefaultTimeToNextSpawn);
            canSpawn = true;
            return;
        }
        Debug.Log("power up spawn");
        Instantiate (powerUpsToSpawn[Random.Range(0,powerUpsToSpawn.Count)],spawnPositions[index].position, Quaternion.identity);
        timeToNextSpawn = Random.Range(maxDefaultTimeToNextSpawn / 2, maxDefaultTimeToNextSpawn);
        canSpawn = true;
    }

    public void CallPowerUpCollected()
    {
        // Raising an event with no subscribers would throw, so it is invoked only when someone is
        // listening.
        if (PowerUpCollected != null)
        {
            PowerUpCollected();
        }
    }
    
    public void PowerUpActivated(PowerUpType powerUpType)
    {
        switch(powerUpType)
        {
            case PowerUpType.COIN:
                SoundManager.instance.PlaySoundCollectPoint(GameController.instance.hero.transform.position); 
                GameController.instance.dotsGathered++;
            break;
           
            case PowerUpType.HEALTH:
                SoundManager.instance.PlaySoundCollectHearth(GameController.instance.hero.transform.position);
                
                // Heals by up to 2 without passing the maximum. With maxHealth 6 and currentHealth
                // 3 the gap is 3, so health becomes 5; at 5 it gains 1; at full health nothing
                // changes.
                int diff = Mathf.RoundToInt(GameController.instance.hero.maxHealth - GameController.instance.hero.currentHealth);
                if(diff > 1)
                {
                    GameController.instance.hero.currentHealth += 2;
                }
                else if(diff == 1)
                {
                    GameController.instance.hero.currentHealth += 1;
                }
                
                // Passes the health, truncated to an int, to SetLifes, which handles 0 to 6.
                MenuScript.instance.SetLifes((int)GameController.instance.hero.currentHealth);
                
                break;
            
            case PowerUpType.UNLIMITED_DASH:
                SoundManager.instance.PlaySoundHaHa(GameController.instance.hero.transform.position);
                // The dash delay stays at newDashDelay until the countdown in FixedUpdate runs
                // out.
                GameController.instance.hero.dashDelay = newDashDelay;
                timeToDashEnd = unlimitedDashDuration;
                startUnlimitedDashCountdown = true;
                startPowerUpCountDown = true;		
                break;
           
            case PowerUpType.USE_THE_FORCE_LUKE:
                SoundManager.instance.PlaySoundSwoosh(GameController.instance.hero.transform.position);
                
                List<ObjectSlower> slowers = new List<ObjectSlower>(FindObjectsOfType<ObjectSlower>());

                Instantiate(useTheForceEffect, GameController.instance.hero.transform.position, Quaternion.identity);

                for(int i = 0; i < slowers.Count; i++)
                {
                    float distance = Vector3.Distance(GameController.instance.hero.transform.position,slowers[i].transform.position);
                    // Only slowers within 15 units are pushed, and each is pushed directly away
                    // from the hero.
                    if(distance < 15)
                    {
                        Vector2 dir = slowers[i].transform.position - GameController.instance.hero.transform.position;
                        // The push is 10 times the eighth root of twice the mass, so it grows very
                        // slowly with mass; mass 2 gives 10 times 4 to the power 1/8, about 11.9.
                        slowers[i].AddForce(dir.normalized*10*Mathf.Sqrt(Mathf.Sqrt(Mathf.Sqrt(slowers[i].rigidbody2D.mass*2))));
                    }
                }
			    
                break;
    
			default: break;
        }
        
         
    }
    
    private void BacktToNormal(PowerUpType powerUpType)
    {
        switch(powerUpType)
        {
            
            case PowerUpType.UNLIMITED_DASH:
                startUnlimitedDashCountdown = false;
                GameController.instance.hero.dashDelay = heroDashDelay;
                
                
                break;
        }
    }
    
    private int NextPositionIndex()
    {
        // Draws again when it matches the previous index, so two spawns in a row never share a
        // spot while there is more than one position; with a single position, that one is reused.
        int index = Random.Range(0, spawnPositions.Count);

        //Check for use last index and re-get index
        if (index == lastSpawnIndex && spawnPositions.Count > 1)
            return NextPositionIndex();

        //Save last index
        lastSpawnIndex = index;

        return lastSpawnIndex;
    }

    private void HandleGameStart()
    {
        Debug.Log("Power Up Manager started");
        // Same effect as StartSpawningSequence; the timer carries on from wherever it was left.
        canSpawn = true;
    }

    private void HandleGameEnd()
    {
        Debug.Log("Power Up Manager stoped.");
        canSpawn = false;
    }
    #endregion
    
    #region variables
    
	int lastSpawnIndex = -1;
    
    bool canSpawn = false;
    bool startPowerUpCountDown = false;
    
    float timeToNextSpawn;
	
    public List<GameObject> powerUpsToSpawn;
    
    bool startUnlimitedDashCountdown = false;
    float timeToDashEnd;
    float heroDashDelay;
    
    #endregion
}
