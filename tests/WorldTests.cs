/*
 * Exercises the world systems: enemy and obstacle spawning, bullets against enemies, power-ups and
 * their spawn rules, background tiling, difficulty curves, the speed zone that slows objects, and
 * the animation, sound, blood, HUD and pooling helpers. Two local helpers create an obstacle from
 * the Obstacles/Obstacle1 resource or an enemy from a spawner's prefab. Several tests call Spawn
 * on spawners and managers directly instead of waiting for their timers. Some tests never click
 * Play, so they check helpers while the game stays paused.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// Instantiates the obstacle resource directly, outside any pool, so it is not tied to the
    /// spawner's bookkeeping.
    /// </summary>
    static GameObject Obstacle(Vector3 position)
    {
        return Spawn<Transform>(Resources.Load<GameObject>("Obstacles/Obstacle1").transform, position).gameObject;
    }

    static Enemy EnemyAt(Vector3 position)
    {
        // Takes the enemy prefab from the first ObstacleSpawner that has one, skipping spawners
        // whose enemy is null.
        return Spawn<Enemy>(All<ObstacleSpawner>().First(s => s.enemy != null).enemy, position);
    }

    [Fact]
    public void EnemiesAppearAtSpawnPositionsAndFireAtTheHero()
    {
        Click("Play");
        // An enemy should appear within 8.5 s of Play, 13 to 15 units from the hero, and be
        // registered in GameController.enemies. Within 3 s more it fires a non-player bullet.
        WaitFor(() => All<Enemy>().Length > 0, 8.5f);
        Enemy enemy = All<Enemy>()[0];
        Assert.InRange(Vector2.Distance(enemy.transform.position, hero.transform.position), 13f, 15f);
        Assert.Contains(enemy, GameController.instance.enemies);
        WaitFor(() => All<Bullet>().Any(b => !b.player), 3f);
    }

    // from two units left of the enemy, flying at it
    static void ShootAt(Enemy enemy, bool player)
    {
        // Shoot sends the bullet away from its second point, so a start at x-2 with the second
        // point at x-3 makes it fly right into the enemy. The 0.2 s wait lets the hit land.
        Shoot(enemy.transform.position - new Vector3(2f, 0f, 0f), enemy.transform.position - new Vector3(3f, 0f, 0f), player);
        Wait(0.2f);
    }

    [Fact]
    public void PlayerBulletsWoundAndKillAnEnemyOwnKindsBulletsCountNoKill()
    {
        Click("Play");
        Enemy enemy = EnemyAt(new Vector3(5f, 0f, 0f));
        Wait(0.1f);
        // One player bullet brings the enemy's health to 2 and attaches blood to it. Two more hits
        // kill it, which counts one kill and leaves a plain coin and a death effect.
        ShootAt(enemy, true);
        Assert.Equal(2f, enemy.currentHealth);
        Assert.NotNull(enemy.transform.FindChild("Blood(Clone)"));
        ShootAt(enemy, true);
        ShootAt(enemy, true);
        Assert.True(enemy == null);
        Assert.Equal(1, GameController.instance.enemiesKilled);
        Assert.Contains(All<BonusCoin>(), c => c.powerUpType == PowerUpType.NONE);
        Assert.Contains(All<Transform>(), t => t.name == "EnemyDeath(Clone)");

        enemy = EnemyAt(new Vector3(0f, 5f, 0f));
        Wait(0.1f);
        // An enemy also dies after three non-player bullets, but such kills leave enemiesKilled at
        // 1.
        for (int i = 0; i < 3; i++)
            ShootAt(enemy, false);
        Assert.True(enemy == null);
        Assert.Equal(1, GameController.instance.enemiesKilled);
    }

    [Fact]
    public void ObstaclesArePushedTowardTheHeroBumpItAndGoPastTheirDistance()
    {
        Click("Play");
        // The first obstacle should appear within 6.5 s, moving toward the hero: the dot product
        // of its velocity and the vector to the hero must be positive.
        WaitFor(() => All<ObstacleObject>().Length > 0, 6.5f);
        ObstacleObject obstacle = All<ObstacleObject>()[0];
        Assert.StartsWith("Obstacle", obstacle.name);
        Vector2 toHero = hero.transform.position - obstacle.transform.position;
        Vector2 velocity = obstacle.Body2D.velocity;
        Assert.True(velocity.x * toHero.x + velocity.y * toHero.y > 0f);

        Vector3 at = hero.transform.position;
        obstacle.Body2D.velocity = Vector2.zero;
        // Placed 0.8 units right of the hero and held still, the obstacle must push the hero more
        // than 0.1 units left within 0.2 s.
        obstacle.transform.position = at + new Vector3(0.8f, 0f, 0f);
        Wait(0.2f);
        Assert.True(hero.transform.position.x < at.x - 0.1f);
        // Moved 26 units past the hero, the obstacle is destroyed within 0.1 s and removed from
        // GameController.obstacles.
        obstacle.transform.position = hero.transform.position + new Vector3(26f, 0f, 0f);
        Wait(0.1f);
        Assert.True(obstacle == null);
        Assert.Empty(GameController.instance.obstacles);
    }

    [Fact]
    public void SpawnNeverRepeatsTheLastPositionUnlessItIsTheOnlyOne()
    {
        ObstacleSpawner spawner = All<ObstacleSpawner>().First(s => s.enemy != null);
        Vector3 last = Vector3.zero;
        for (int i = 0; i < 30; i++)
        {
            // Thirty direct Spawn calls each compare the new enemy's position with the one before
            // it, so no spawn position is used twice in a row. The first spawn is compared with
            // the origin.
            spawner.Spawn();
            Enemy enemy = All<Enemy>().Last();
            Assert.NotEqual(last, enemy.transform.position);
            last = enemy.transform.position;
        }

        // With only one position left, repeating it is allowed: both further calls still spawn,
        // making 32 enemies.
        spawner.spawnPositions.RemoveRange(1, spawner.spawnPositions.Count - 1);
        spawner.Spawn();
        spawner.Spawn();
        Assert.Equal(32, All<Enemy>().Length);
    }

    [Fact]
    public void PowerUpsAppearAtFreeSpawnPositionsOnly()
    {
        Click("Play");
        PowerUpManager manager = PowerUpManager.Instance;
        // One obstacle is put on every power-up spawn position. With all of them covered, ten
        // Spawn calls must produce no power-up, only plain coins if any.
        List<GameObject> covers = manager.spawnPositions.Select(p => Obstacle(p.position)).ToList();
        Wait(0.1f);
        for (int i = 0; i < 10; i++)
            manager.Spawn();
        Assert.DoesNotContain(All<BonusCoin>(), c => c.powerUpType != PowerUpType.NONE);
        // Once the covers are destroyed, a single Spawn yields exactly one coin, placed on one of
        // the spawn positions.
        covers.ForEach(Object.Destroy);
        Wait(0.1f);
        manager.Spawn();
        BonusCoin powerUp = All<BonusCoin>().Single();
        Assert.Contains(manager.spawnPositions, p => Vector3.Distance(p.position, powerUp.transform.position) < 0.001f);

        // With one position left, two more Spawn calls both place a power-up there, so a power-up
        // on a position does not block it. The count reaches 3, and the manager's own timer adds
        // another within 16.5 s.
        manager.spawnPositions.RemoveRange(1, manager.spawnPositions.Count - 1);
        manager.Spawn();
        manager.Spawn();
        Assert.Equal(3, All<BonusCoin>().Length);
        WaitFor(() => All<BonusCoin>().Length > 3, 16.5f);
    }

    [Fact]
    public void TouchingPowerUpsGivesDotsUnlimitedDashAndTheForce()
    {
        Click("Play");
        List<GameObject> powerUps = PowerUpManager.Instance.powerUpsToSpawn;
        // The first entry of powerUpsToSpawn is picked up when touched: it adds one dot and
        // removes itself.
        Spawn<BonusCoin>(powerUps[0].transform, hero.transform.position);
        Wait(0.1f);
        Assert.Equal(1, GameController.instance.dotsGathered);
        Assert.Empty(All<BonusCoin>());

        // The third entry cuts dashDelay from 1 to 0.1, and the delay is back to 1 within 3 s.
        Spawn<BonusCoin>(powerUps[2].transform, hero.transform.position);
        Wait(0.1f);
        Assert.Equal(0.1f, hero.dashDelay);
        Wait(3f);
        Assert.Equal(1f, hero.dashDelay);

        // The fourth entry pushes the obstacle 5 units away to more than 4 units/s, leaves the one
        // 20 units away still and spawns a force effect.
        GameObject near = Obstacle(hero.transform.position + new Vector3(5f, 0f, 0f));
        GameObject far = Obstacle(hero.transform.position + new Vector3(0f, 20f, 0f));
        Wait(0.1f);
        Spawn<BonusCoin>(powerUps[3].transform, hero.transform.position);
        Wait(0.1f);
        Assert.True(near.GetComponent<Rigidbody2D>().velocity.x > 4f);
        Assert.Equal(Vector2.zero, far.GetComponent<Rigidbody2D>().velocity);
        Assert.Contains(All<Transform>(), t => t.name == "ForceEffect(Clone)");
    }

    [Fact]
    public void HealthPowerUpAddsTwoOneOrNothingAndRedrawsHearts()
    {
        Click("Play");
        GameObject health = PowerUpManager.Instance.powerUpsToSpawn[1];
        // Health before and after picking up the second entry: 3 becomes 5, 5 is capped at 6, and
        // 6 stays 6. The third full heart shows only at 6.
        float[,] cases = { { 3f, 5f }, { 5f, 6f }, { 6f, 6f } };
        for (int i = 0; i < 3; i++)
        {
            hero.currentHealth = cases[i, 0];
            Spawn<BonusCoin>(health.transform, hero.transform.position);
            Wait(0.1f);
            Assert.Equal(cases[i, 1], hero.currentHealth);
            Assert.Equal(cases[i, 1] == 6f, menu.full3.enabled);
        }
    }

    [Fact]
    public void BackgroundCoversTheViewAndFarElementsGo()
    {
        // Three background elements exist, each with 20 to 29 children, placed on a 30-unit grid.
        Wait(0.1f);
        BackgroundElement[] elements = All<BackgroundElement>();
        Assert.Equal(3, elements.Length);
        Assert.All(elements, e => Assert.InRange(All<Transform>().Count(t => t.parent == e.transform), 20, 29));
        Assert.All(elements, e => Assert.True(e.transform.position.x % 30f == 0f && e.transform.position.y % 30f == 0f));
        // After the hero jumps to x 200, each element is within 100 units of it, and one sits at x
        // 210, the multiple of 30 nearest to the hero.
        hero.transform.position = new Vector3(200f, 0f, 0f);
        Wait(0.5f);
        Assert.All(All<BackgroundElement>(), e => Assert.True(Vector2.Distance(e.transform.position, hero.transform.position) <= 100f));
        Assert.Contains(All<BackgroundElement>(), e => e.transform.position.x == 210f);
    }

    [Fact]
    public void DifficultyFallsOverTheFirstAndSecondMinute()
    {
        Wait(0.1f);
        float[] seconds = { 0f, 30f, 60f, 90f, 120f };
        float[] dificulty = { 1f, 0.5f, 0f, 0f, 0f };
        float[] spawnDificulty = { 1f, 1f, 1f, 0.5f, 0f };
        for (int i = 0; i < seconds.Length; i++)
        {
            // Setting startTime back simulates elapsed play. GetDificulty goes from 1 through 0.5
            // at 30 s to 0 at 60 s. GetSpawnDificulty stays 1 until 60 s, then goes through 0.5 at
            // 90 s to 0 at 120 s.
            GameCommunication.startTime = Time.time - seconds[i];
            Near(dificulty[i], GameCommunication.GetDificulty(), 0.001f);
            Near(spawnDificulty[i], GameCommunication.GetSpawnDificulty(), 0.001f);
        }
    }

    [Fact]
    public void SpeedZoneSlowsWhatIsLeftOfItsLines()
    {
        BackCheck zone = BackCheck.instance;
        // IsLeft reports whether the third point lies left of the line from the first point toward
        // the second; up is left of a rightward line. pDistance is the distance from point (x,y)
        // to a segment. Past the start it measures to the start, so (-3,4) gives 5. Above the
        // segment it measures straight down, so (5,4) gives 4. Past the end it measures to (10,0),
        // so (13,4) gives 5. A zero-length segment measures to its single point, so (3,4) gives 5.
        Assert.True(zone.IsLeft(Vector2.zero, Vector2.right, Vector2.up));
        Assert.False(zone.IsLeft(Vector2.zero, Vector2.right, -Vector2.up));
        Near(5f, zone.pDistance(-3f, 4f, 0f, 0f, 10f, 0f), 0.001f);
        Near(4f, zone.pDistance(5f, 4f, 0f, 0f, 10f, 0f), 0.001f);
        Near(5f, zone.pDistance(13f, 4f, 0f, 0f, 10f, 0f), 0.001f);
        Near(5f, zone.pDistance(3f, 4f, 0f, 0f, 0f, 0f), 0.001f);

        // CheckMySpeedPercent gives 1 for the hero's renderer, 0 for an obstacle at x -20, and
        // between 0.3 and 0.7 at x -12.5.
        Assert.Equal(1f, zone.CheckMySpeedPercent(hero.myRenderer));
        GameObject slowed = Obstacle(new Vector3(-20f, 0f, 0f));
        Assert.Equal(0f, zone.CheckMySpeedPercent(slowed.renderer));
        slowed.transform.position = new Vector3(-12.5f, 0f, 0f);
        Assert.InRange(zone.CheckMySpeedPercent(slowed.renderer), 0.3f, 0.7f);
        slowed.transform.position = new Vector3(0f, 5f, 0f);
        Wait(0.1f);
        // An obstacle moving at 1 unit/s and then placed at x -20 has a velocity of 0.1 a moment
        // later. Its ObjectSlower tints it with Lerp(min, max, 0.1).
        slowed.GetComponent<Rigidbody2D>().velocity = new Vector2(1f, 0f);
        Wait(0.1f);
        slowed.transform.position = new Vector3(-20f, 0f, 0f);
        Wait(0.02f);
        Near(0.1f, slowed.GetComponent<Rigidbody2D>().velocity.x, 0.001f);
        ObjectSlower slower = slowed.GetComponent<ObjectSlower>();
        Assert.Equal(Color.Lerp(slower.min, slower.max, 0.1f), slowed.renderer.material.color);
    }

    [Fact]
    public void CharactersWalkTowardTheirFacingChangeFacesAndTalk()
    {
        AnimationController controller = hero.animController;
        Wait(0.1f);
        // The animations are set up so that walkLeft loops and hit plays on layer 2. The speech
        // text is partly faded in at first, nearly opaque 0.5 s later, and fading again about 3 s
        // after that.
        Assert.Equal(WrapMode.Loop, hero.animation["walkLeft"].wrapMode);
        Assert.Equal(2, hero.animation["hit"].layer);
        Assert.InRange(controller.textMaterial.color.a, 0.01f, 0.99f);
        Wait(0.5f);
        Assert.True(controller.textMaterial.color.a > 0.9f);
        Wait(2.5f);
        Assert.True(controller.textMaterial.color.a < 1f);

        // Aiming right makes the walkRight weight exceed 1 while the walkLeft weight is 0.
        Run("mouse 1280 360", "wait 0.5");
        Assert.True(hero.animation["walkRight"].weight > 1f);
        Assert.Equal(0f, hero.animation["walkLeft"].weight);

        HashSet<Texture> faces = new HashSet<Texture>();
        // Over 30 s the face texture is always one of faceTextures, and it changes at least once.
        for (int i = 0; i < 30; i++)
        {
            Assert.Contains(controller.smileMaterial.mainTexture, controller.faceTextures);
            faces.Add(controller.smileMaterial.mainTexture);
            Wait(1f);
        }
        Assert.True(faces.Count > 1);
    }

    [Fact]
    public void EachSoundGetsItsOwnSourceRemovedWhenDone()
    {
        Wait(0.1f);
        // PlaySoundShoot creates an AudioSource of its own at the given point, playing the shoot
        // clip. Within 0.6 s the source is destroyed and removed from sounds.
        SoundManager.instance.PlaySoundShoot(new Vector2(5f, 5f));
        AudioSource source = SoundManager.instance.sounds.Last();
        Assert.Same(SoundManager.instance.shoot, source.clip);
        Assert.True(source.isPlaying);
        Assert.Equal(new Vector3(5f, 5f, 0f), source.transform.position);
        Wait(0.6f);
        Assert.True(source == null);
        Assert.DoesNotContain(source, SoundManager.instance.sounds);
    }

    [Fact]
    public void BloodIsParentedOrSplashedInItsColourThenFades()
    {
        BloodSpawner blood = BloodSpawner.instance;
        // SpawnNewBlood attaches a blood object to the given transform. Each SpawnBlood call drops
        // a splash whose dominant colour channel matches the requested colour.
        blood.SpawnNewBlood(hero.transform);
        Assert.NotNull(hero.transform.FindChild("Blood(Clone)"));
        blood.SpawnBlood(BloodSpawner.RozbryzgColour.red, new Vector3(1f, 0f, 0f));
        blood.SpawnBlood(BloodSpawner.RozbryzgColour.green, new Vector3(2f, 0f, 0f));
        blood.SpawnBlood(BloodSpawner.RozbryzgColour.blue, new Vector3(3f, 0f, 0f));
        SpriteRenderer[] splashes = All<SpriteRenderer>().Where(s => s.name.StartsWith("Splash")).OrderBy(s => s.transform.position.x).ToArray();
        Assert.True(splashes[0].color.r > splashes[0].color.g && splashes[0].color.r > splashes[0].color.b);
        Assert.True(splashes[1].color.g > splashes[1].color.r && splashes[1].color.g > splashes[1].color.b);
        Assert.True(splashes[2].color.b > splashes[2].color.r && splashes[2].color.b > splashes[2].color.g);
        // The splashes scale into the range 0.7 to 1 within 1.1 s, are partly faded about 16 s in
        // and are destroyed by about 19 s.
        Wait(1.1f);
        Assert.All(splashes, s => Assert.InRange(s.transform.localScale.x, 0.7f, 1f));
        Wait(15f);
        Assert.All(splashes, s => Assert.InRange(s.material.color.a, 0.01f, 0.99f));
        Wait(3f);
        Assert.All(splashes, s => Assert.True(s == null));
    }

    [Fact]
    public void SceneHelpersPinTheHudPulseHoldRotationPushAndPickTargets()
    {
        Click("Play");
        Camera menuCamera = menu.GetComponent<Camera>();
        // Seen through the menu camera, the half hearts start 20 pixels from the top-left corner
        // and the points text ends 20 pixels from the right edge.
        Near(20f, menuCamera.WorldToScreenPoint(menu.half1.bounds.min).x, 0.5f);
        Near(Screen.height - 20f, menuCamera.WorldToScreenPoint(menu.half1.bounds.max).y, 0.5f);
        Renderer points = menu.pointsParent.renderer;
        Near(Screen.width - 20f, menuCamera.WorldToScreenPoint(points.bounds.max).x, 0.5f);

        // A dot power-up spawned far away at y 50 pulses its bot child's scale, which lies between
        // 1 and 1.25 at 0.5 s and has changed 0.3 s later.
        GlowAnimation glow = Spawn<GlowAnimation>(PowerUpManager.Instance.powerUpsToSpawn[0].transform, new Vector3(0f, 50f, 0f));
        Wait(0.5f);
        float scale = glow.bot.localScale.x;
        Assert.InRange(scale, 1f, 1.25f);
        Wait(0.3f);
        Assert.NotEqual(scale, glow.bot.localScale.x);

        Transform shadow = hero.shadowRenderer.transform;
        // A shadow rotated to 45 degrees is turned back to identity within 0.1 s.
        shadow.rotation = Quaternion.Euler(new Vector3(0f, 0f, 45f));
        Wait(0.1f);
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, shadow.rotation), 3);

        Assert.True(Program.Find("TestBody").transform.position.y > -40f + 3f);

        Vector3 view = CameraFollow.instance.transform.position;
        for (int i = 0; i < 20; i++)
        {
            // Twenty random targets all fall within 14 units horizontally and 8 units vertically
            // of the camera's position.
            Vector2 target = TargetArea.Instance.WorldRandomPositionInsideArea();
            Assert.InRange(target.x, view.x - 14f, view.x + 14f);
            Assert.InRange(target.y, view.y - 8f, view.y + 8f);
        }
    }

    [Fact]
    public void ObjectPoolClaimsExtendsReleasesAndRefusesADoubleRelease()
    {
        // The pool loads its two objects from the Obstacles resources. A third claim on the empty
        // pool still returns a new obstacle. Release parks the object at z -10000 and puts it back
        // in the pool, and releasing the same object again throws.
        GameObjectsStack pool = new GameObjectsStack("Obstacles");
        pool.InitializePool(2);
        Assert.Equal(2, pool.objectPool.Count);
        GameObject first = pool.ClaimObject();
        pool.ClaimObject();
        GameObject extended = pool.ClaimObject();
        Assert.StartsWith("Obstacle", extended.name);
        Assert.Empty(pool.objectPool);
        pool.ReleaseObject(first);
        Assert.Equal(new Vector3(0f, 0f, -10000f), first.transform.position);
        Assert.Single(pool.objectPool);
        Assert.Throws<System.Exception>(() => pool.ReleaseObject(first));
    }
}
