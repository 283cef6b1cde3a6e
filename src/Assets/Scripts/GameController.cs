/*
 * Holds the game state behind a static instance: score counters, the hero, and lists of live
 * enemies, bullets, coins and obstacles that those objects join and leave themselves. On GameEnd
 * it destroys every tracked object. On GameStart, Restart does the same clean-up, then resets the
 * hero's health and the counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

    public static GameController instance;
    public Transform coinPrefab;

    public Transform HeroPrefab;
    public Hero hero;

    public int points;
    public int dotsGathered;
    public int time;
    public int enemiesKilled;

    public List<Enemy> enemies;
    public List<Bullet> bullets;
    public List<BonusCoin> coins;
    public List<ObstacleObject> obstacles;
			
	void OnGUI()
	{ 
	}

    public void CalcualtePoints()
    {
        // 90 s, 4 kills and 3 dots give 90 + 100 + 150 = 340 points.
        points = time + enemiesKilled * 25 + dotsGathered*50;
    }

    public void GameEnd()
    {
        foreach (var item in enemies)
        {
            // Destroy takes effect at the end of the frame, so the OnDestroy handlers that remove
            // items from these lists run later and do not change a list during its loop.
            Destroy(item.gameObject);
        }
        enemies.Clear();

        foreach (var item in bullets)
        {
            Destroy(item.gameObject);
        }
        bullets.Clear();

        foreach (var item in coins)
        {
            Destroy(item.gameObject);
        }
        coins.Clear();

        foreach (var item in obstacles)
        {
            if (item != null)
                Destroy(item.gameObject);
        }
        obstacles = new List<ObstacleObject>();
    }

    public void Restart()
    {
        GameEnd();

        hero.currentHealth = 6;
        MenuScript.instance.SetLifes(6);

        points = 0;
        dotsGathered = 0;
        time = 0;
        enemiesKilled = 0;
    }

	public void Awake()
	{
        enemies = new List<Enemy>();
        bullets = new List<Bullet>();
        coins = new List<BonusCoin>();
        obstacles = new List<ObstacleObject>();

        // Set in Awake so objects that register in their own Start find it and its lists ready.
        instance = this;

        GameCommunication.GameStart += Restart;
        GameCommunication.GameEnd += GameEnd;
	}

	void OnDestroy()
	{
        GameCommunication.GameStart -= Restart;
        GameCommunication.GameEnd -= GameEnd;
	}

    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
