// What Unity's scene and prefabs would hold for the game, built in code with blank placeholder art
// (empty textures and materials, silent clips with a length). Fields are set before the scene starts, as Unity loads them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Host.Reset first clears any scene from an earlier Build. Until Host.Load at the end, Live is
    /// false for every object, so no script gets Awake, OnEnable or Start while its fields are
    /// still being filled below.
    /// </summary>
    public static void Build()
    {
        Host.Reset();

        // prefabs
        GameObject bullet = Body("Bullet", 0.3f, "Bullet");
        bullet.AddComponent<Bullet>().force = 1500f;
        GameObject heroDeath = Sprite("HeroDeath", null, 0f, 0f).gameObject;
        GameObject enemyDeath = Sprite("EnemyDeath", null, 0f, 0f).gameObject;
        // Unlike Body, Solid adds no Rigidbody2D: the dot and the power-ups are colliders without
        // bodies.
        GameObject dot = Solid("Dot", 0.6f, "Coin");
        dot.AddComponent<BonusCoin>();
        GameObject forceEffect = Sprite("ForceEffect", null, 0f, 0f).gameObject;
        GameObject splash1 = Sprite("Splash1", null, 0f, 0f).gameObject;
        GameObject splash2 = Sprite("Splash2", null, 0f, 0f).gameObject;
        GameObject newBlood = Sprite("Blood", null, 0f, 0f).gameObject;

        GameObject enemyObject = Body("Enemy", 1f, "Default");
        Enemy enemy = enemyObject.AddComponent<Enemy>();
        enemy.maxHealth = 3f;
        enemy.speed = 100f;
        enemy.rotationSpeed = 10f;
        enemy.collisionDrag = 3f;
        enemy.collisionForce = 5f;
        enemy.fireDelay = 1f;
        enemy.myRenderer = enemyObject.renderer;
        // Back fills bulletSpawner through its out argument and returns the turning parent.
        enemy.back = Back(enemyObject, out enemy.bulletSpawner);
        enemy.bulletPrefab = bullet.transform;
        enemy.dieAnim = enemyDeath.transform;
        enemy.animController = Character(enemyObject, false);

        List<GameObject> powerUps = new List<GameObject>();
        // Each type gives a prefab named by its enum value, such as COIN, with Bot and Mid child
        // sprites; the children become assets along with it when the list is made into assets
        // below.
        foreach (PowerUpType type in new[] { PowerUpType.COIN, PowerUpType.HEALTH, PowerUpType.UNLIMITED_DASH, PowerUpType.USE_THE_FORCE_LUKE })
        {
            GameObject powerUp = Solid(type.ToString(), 0.8f, "Coin");
            powerUp.AddComponent<BonusCoin>().powerUpType = type;
            GlowAnimation glow = powerUp.AddComponent<GlowAnimation>();
            glow.botSprite = Sprite("Bot", powerUp.transform, 0f, 0f);
            glow.midSprite = Sprite("Mid", powerUp.transform, 0f, 0f);
            glow.bot = glow.botSprite.transform;
            glow.mid = glow.midSprite.transform;
            powerUps.Add(powerUp);
        }

        GameObject element = Solid("BackgroundElement", 30f, "Background");
        // This is marked as a trigger, unlike the other prefabs' colliders.
        element.GetComponent<Collider2D>().isTrigger = true;
        BackgroundElement elementScript = element.AddComponent<BackgroundElement>();
        // The shapes are root sprites of their own, not children of the element, so they are
        // turned into assets separately below.
        elementScript.backgroundShapes = new List<Transform>();
        for (int i = 1; i <= 3; i++)
            elementScript.backgroundShapes.Add(Sprite("Shape" + i, null, 0f, 0f).transform);

        // Obstacle1 to Obstacle5 get masses 1 to 5 and are stored as resources under
        // "Obstacles/Obstacle" plus the number, the prefix given to the obstacle spawner below;
        // Resources.Load later returns these same objects to make them assets.
        for (int i = 1; i <= 5; i++)
        {
            GameObject obstacle = Body("Obstacle" + i, 1f, "Obstacle");
            obstacle.GetComponent<Rigidbody2D>().mass = i;
            obstacle.AddComponent<ObstacleObject>().distanceToDestroy = 25f;
            obstacle.AddComponent<ObjectSlower>();
            Host.AddResource("Obstacles/Obstacle" + i, obstacle);
        }

        // the hero, followed by the main camera
        GameObject heroObject = Make("Hero", null, 0f, 0f);
        heroObject.layer = LayerMask.NameToLayer("Hero");
        // The body and collider go on the root directly, not through Body, so the hero root has no
        // renderer; its three sprites are children.
        heroObject.AddComponent<Rigidbody2D>();
        heroObject.AddComponent<Collider2D>();
        Hero hero = heroObject.AddComponent<Hero>();
        hero.myRenderer = Sprite("Body", heroObject.transform, 0f, 0f);
        hero.myRenderer.gameObject.AddComponent<Checker>();
        hero.weaponRenderer = Sprite("Weapon", heroObject.transform, 0f, 0f);
        hero.shadowRenderer = Sprite("Shadow", heroObject.transform, 0f, -0.3f);
        hero.shadowRenderer.gameObject.AddComponent<SetClasicRotation>();
        // All three sprites start off, so show reports the hero as hidden until a script enables
        // the body.
        hero.myRenderer.enabled = hero.weaponRenderer.enabled = hero.shadowRenderer.enabled = false;
        hero.back = Back(heroObject, out hero.bulletSpawner);
        hero.bulletPrefab = bullet.transform;
        hero.dieAnimation = heroDeath.transform;
        hero.animController = Character(heroObject, true);
        hero.maxHealth = hero.currentHealth = 6f;
        hero.speed = 200f;
        hero.rotationSpeed = 30f;
        hero.collisionDrag = 3f;
        hero.collisionForce = 5f;

        GameObject cameraObject = Make("Main Camera", null, 0f, 0f);
        // Camera.main finds a camera by this tag, and Program.Point falls back on it.
        cameraObject.tag = "MainCamera";
        Transform view = cameraObject.transform;
        // Size 10 means 20 world units across the 720-pixel height, 36 pixels a unit, so the view
        // is about 35.6 units wide.
        cameraObject.AddComponent<Camera>().orthographicSize = 10f;
        cameraObject.AddComponent<CameraFollow>().objectToFollow = heroObject.transform;
        cameraObject.AddComponent<MotionBlur>();

        // the speed zone: fast right of the lines a-c and b-c, slow in the wedge on the left
        BackCheck backCheck = Sprite("SpeedZone", view, 0f, 0f).gameObject.AddComponent<BackCheck>();
        backCheck.renderer.sharedMaterial = new Material { name = "SpeedZone" };
        backCheck.on = new Texture2D(1, 1) { name = "on" };
        backCheck.off = new Texture2D(1, 1) { name = "off" };
        backCheck.a = Make("a", view, -25f, 15f).transform;
        backCheck.b = Make("b", view, -25f, -15f).transform;
        backCheck.c = Make("c", view, -12f, 0f).transform;
        backCheck.d = Make("d", view, 10f, 0f).transform;

        // The four markers sit 8 above and below and 14 left and right of the camera, just inside
        // its half-height of 10 and half-width of about 17.8.
        TargetArea targetArea = Make("TargetArea", view, 0f, 0f).AddComponent<TargetArea>();
        targetArea.globalParent = view;
        Make("Front", targetArea.transform, 0f, 8f);
        Make("Back", targetArea.transform, 0f, -8f);
        Make("Left", targetArea.transform, -14f, 0f);
        Make("Right", targetArea.transform, 14f, 0f);

        GameController game = Make("GameController", null, 0f, 0f).AddComponent<GameController>();
        game.coinPrefab = dot.transform;
        game.hero = hero;

        GameObject soundObject = Make("SoundManager", null, 0f, 0f);
        SoundManager sound = soundObject.AddComponent<SoundManager>();
        sound.music = Music("Music", soundObject.transform);
        sound.musicMenu = Music("MenuMusic", soundObject.transform);
        // Every public AudioClip field of SoundManager gets a half-second clip named after the
        // field, so a clip field added there is filled without a change here; non-public fields
        // are not returned by GetFields().
        foreach (FieldInfo field in typeof(SoundManager).GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(sound, new AudioClip { name = field.Name, length = 0.5f });

        BloodSpawner blood = Make("BloodSpawner", null, 0f, 0f).AddComponent<BloodSpawner>();
        // rozbryzgi holds the two splash prefabs.
        blood.rozbryzgi = new[] { splash1, splash2 };
        blood.newBlood = newBlood.transform;

        ObstacleManager obstacles = Make("Obstacles", null, 0f, 0f).AddComponent<ObstacleManager>();
        // There are two ObstacleSpawner components: this one has obstaclePath and loads Obstacle1
        // to Obstacle5 from resources, while the next has the enemy prefab set instead;
        // ObstacleManager gets both in a list.
        ObstacleSpawner obstacleSpawner = Make("ObstacleSpawner", obstacles.transform, 0f, 0f).AddComponent<ObstacleSpawner>();
        obstacleSpawner.obstaclePath = "Obstacles/Obstacle";
        // Ring places 8 points 14 units from the camera, one every 45 degrees, the first at (14,
        // 0) and the second at about (9.9, 9.9).
        obstacleSpawner.spawnPositions = Ring("ObstacleSpawn", view, 8, 14f);
        obstacleSpawner.maxDefaultTimeToNextSpawn = 6f;
        obstacleSpawner.force = 150f;
        obstacleSpawner.minScale = new Vector2(1f, 2.5f);
        ObstacleSpawner enemySpawner = Make("EnemySpawner", obstacles.transform, 0f, 0f).AddComponent<ObstacleSpawner>();
        enemySpawner.enemy = enemyObject.transform;
        enemySpawner.spawnPositions = Ring("EnemySpawn", view, 8, 14f);
        enemySpawner.maxDefaultTimeToNextSpawn = 8f;
        obstacles.obstacleSpawners = new List<ObstacleSpawner> { obstacleSpawner, enemySpawner };

        PowerUpManager powerUpManager = Make("PowerUps", null, 0f, 0f).AddComponent<PowerUpManager>();
        // Power-ups appear on a closer ring: 6 points at radius 6.
        powerUpManager.spawnPositions = Ring("PowerUpSpawn", view, 6, 6f);
        powerUpManager.maxDefaultTimeToNextSpawn = 8f;
        powerUpManager.useTheForceEffect = forceEffect.transform;
        powerUpManager.powerUpsToSpawn = powerUps;

        BackGroundController background = Make("Background", null, 0f, 0f).AddComponent<BackGroundController>();
        background.BackgroundElement = element.transform;
        background.elements = new List<BackgroundElement>();
        background.pointsToCheck = new List<Transform>();
        // This makes a 3 by 3 grid of points at x -16, 0, 16 and y -9, 0, 9 from the camera, each
        // near an edge, a corner or the centre of the 35.6 by 20 view.
        for (int x = -1; x <= 1; x++)
            for (int y = -1; y <= 1; y++)
                background.pointsToCheck.Add(Make("BackgroundCheck", view, x * 16f, y * 9f).transform);

        // TestBody starts 40 units below the origin, outside the main camera's starting view.
        GameObject testBody = Make("TestBody", null, 0f, -40f);
        testBody.AddComponent<Rigidbody2D>();
        testBody.AddComponent<Test>().a = true;

        // The menu needs the hero for FadeOut's player field.
        BuildMenu(hero);

        // Prefabs become assets only after every reference to them is set and before Load, so they
        // never get Awake; MakeAsset also takes each child out of the scene.
        foreach (GameObject prefab in new[] { bullet, heroDeath, enemyDeath, dot, forceEffect, splash1, splash2, newBlood, enemyObject, element })
            Host.MakeAsset(prefab);
        powerUps.ForEach(Host.MakeAsset);
        elementScript.backgroundShapes.ForEach(shape => Host.MakeAsset(shape.gameObject));
        // These are the same obstacle objects registered as resources above.
        for (int i = 1; i <= 5; i++)
            Host.MakeAsset(Resources.Load<GameObject>("Obstacles/Obstacle" + i));

        // Awake and OnEnable go to each object that is still active; screens set inactive in
        // BuildMenu get them only when activated.
        Host.Load();
    }

    // the menu camera, apart from the world, with every screen under it
    static void BuildMenu(Hero hero)
    {
        GameObject cameraObject = Make("Menu Camera", null, 0f, 1000f);
        // Make always puts depth 0, so the camera is moved back to z -10. The menu sits 1000 units
        // above the world, out of the main camera's view, and menu items at depth 0 lie 10 units
        // in front of this camera.
        cameraObject.transform.position = new Vector3(0f, 1000f, -10f);
        cameraObject.AddComponent<Camera>().orthographicSize = 10f;
        cameraObject.AddComponent<ButtonManager>();
        MenuScript menu = cameraObject.AddComponent<MenuScript>();
        Transform view = cameraObject.transform;

        menu.mainMenu = Make("Main Menu", view, 0f, 0f);
        // Clickable gives a 3D Collider, the kind the host's mouse raycast finds, plus a Button,
        // and returns the collider.
        menu.playButtonCollider = Clickable("Play", menu.mainMenu.transform, 0f, 1f, 4f);
        PlayButtonScript play = menu.playButtonCollider.gameObject.AddComponent<PlayButtonScript>();
        play.outline = Sprite("Outline", play.transform, 0f, 0f);
        play.outline.enabled = false;
        menu.soundButtonCollider = Clickable("Sound", menu.mainMenu.transform, -8f, -4f, 2f);
        menu.soundOn = Sprite("SoundOn", menu.soundButtonCollider.transform, 0f, 0f);
        menu.soundOff = Sprite("SoundOff", menu.soundButtonCollider.transform, 0f, 0f);
        Button sound = menu.soundButtonCollider.GetComponent<Button>();
        // The sound button starts in its true state, with SoundOn as that state's icon.
        sound.state = true;
        sound.iconStateTrue = menu.soundOn;
        sound.iconStateFalse = menu.soundOff;
        menu.CreditsButtonCollider = Clickable("Credits", menu.mainMenu.transform, 0f, -4f, 3f);
        menu.CreditsButtonCollider.GetComponent<Button>().scaleOnTouch = true;
        menu.ExitButtonCollider = Clickable("Exit", menu.mainMenu.transform, 8f, -4f, 3f);
        menu.ExitButtonCollider.GetComponent<Button>().highlight = Sprite("ExitHighlight", menu.ExitButtonCollider.transform, 0f, 0f);
        menu.dot = Sprite("Dot", menu.mainMenu.transform, 0f, 8f).gameObject;
        menu.finalDotPosition = Make("DotPosition", menu.mainMenu.transform, 0f, 4f).transform;
        Renderer video = Sprite("CreditsVideo", menu.mainMenu.transform, 0f, -8f);
        video.sharedMaterial = new Material { name = "CreditsVideo", mainTexture = new MovieTexture { name = "credits" } };
        video.gameObject.AddComponent<Credits>();

        menu.gameGUI = Make("Game GUI", view, 0f, 0f);
        FadeOut fade = menu.gameGUI.AddComponent<FadeOut>();
        fade.player = hero.transform;
        fade.iconsMaterial = new Material { name = "HintIcons" };
        fade.textsMaterial = new Material { name = "HintTexts" };
        fade.powerUpsTextMaterial = new Material { name = "PowerUpTexts" };
        // The three hint sprites share FadeOut's materials by reference, so a change made to one
        // of those material objects shows on the sprite using it.
        Sprite("Hint Icons", menu.gameGUI.transform, -6f, -6f).sharedMaterial = fade.iconsMaterial;
        Sprite("Hint Texts", menu.gameGUI.transform, 0f, -6f).sharedMaterial = fade.textsMaterial;
        Sprite("PowerUp Texts", menu.gameGUI.transform, 6f, -6f).sharedMaterial = fade.powerUpsTextMaterial;
        menu.hearthParent = Make("Hearts", menu.gameGUI.transform, -12f, 8f).transform;
        // Each heart's half and full sprites share one spot, 1 unit from the next heart, and both
        // start enabled.
        menu.half1 = Sprite("half1", menu.hearthParent, 0f, 0f);
        menu.full1 = Sprite("full1", menu.hearthParent, 0f, 0f);
        menu.half2 = Sprite("half2", menu.hearthParent, 1f, 0f);
        menu.full2 = Sprite("full2", menu.hearthParent, 1f, 0f);
        menu.half3 = Sprite("half3", menu.hearthParent, 2f, 0f);
        menu.full3 = Sprite("full3", menu.hearthParent, 2f, 0f);
        // mainCamera is given the menu camera, not Camera.main.
        Pin(menu.hearthParent.gameObject, menu.half1, SidePositioning.HorizontalPosition.left, cameraObject);
        menu.pointsParent = Make("Points", menu.gameGUI.transform, 12f, 8f).transform;
        UpdatePoints points = menu.pointsParent.gameObject.AddComponent<UpdatePoints>();
        points.textComponent = menu.pointsParent.gameObject.AddComponent<TextMesh>();
        // The points parent gets a bare Renderer only to serve as its gfx for Pin.
        Pin(menu.pointsParent.gameObject, menu.pointsParent.gameObject.AddComponent<Renderer>(), SidePositioning.HorizontalPosition.right, cameraObject);

        menu.pauseMenu = Make("Pause Menu", view, 0f, 0f);
        menu.pauseResume = Clickable("Resume", menu.pauseMenu.transform, 0f, 1f, 4f);
        menu.pauseExit = Clickable("Pause Exit", menu.pauseMenu.transform, 0f, -1f, 4f);
        menu.pauseResume.gameObject.AddComponent<PauseButtonScript>();
        menu.pauseExit.gameObject.AddComponent<PauseButtonScript>();

        menu.gameoverMenu = Make("Game Over", view, 0f, 0f);
        menu.gameOverScreenPlayAgainCollider = Clickable("Play Again", menu.gameoverMenu.transform, 0f, -4f, 4f);
        menu.gameOverScreenQuitCollider = Clickable("Quit", menu.gameoverMenu.transform, 0f, -6f, 4f);
        menu.killsText = Make("Kills", menu.gameoverMenu.transform, 0f, 5f).AddComponent<TextMesh>();
        menu.dotsText = Make("Dots", menu.gameoverMenu.transform, 0f, 3f).AddComponent<TextMesh>();
        menu.timeText = Make("Time", menu.gameoverMenu.transform, 0f, 1f).AddComponent<TextMesh>();
        menu.pointsText = Make("Points", menu.gameoverMenu.transform, 0f, -1f).AddComponent<TextMesh>();

        menu.youDiedAnimation = Sprite("You Died", view, 0f, 0f).gameObject;

        // Of the screens, only the main menu stays active. Hearts and points are also set inactive
        // themselves, so activating Game GUI alone still leaves them hidden.
        foreach (GameObject hidden in new[] { menu.gameGUI, menu.hearthParent.gameObject, menu.pointsParent.gameObject, menu.pauseMenu, menu.gameoverMenu, menu.youDiedAnimation })
            hidden.SetActive(false);
    }

    // placed at x, y from its parent, at depth 0
    static GameObject Make(string name, Transform parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        Vector3 origin = parent == null ? Vector3.zero : parent.position;
        // The offset adds to the parent's world position, ignoring its rotation and scale, and z
        // is always 0 whatever the parent's depth; under a rotated parent a local offset has to be
        // set afterwards, as Back does.
        go.transform.position = new Vector3(origin.x + x, origin.y + y, 0f);
        return go;
    }

    static SpriteRenderer Sprite(string name, Transform parent, float x, float y)
    {
        return Make(name, parent, x, y).AddComponent<SpriteRenderer>();
    }

    // a prefab with a 2D collider of its size
    static GameObject Solid(string name, float size, string layer)
    {
        GameObject go = Sprite(name, null, 0f, 0f).gameObject;
        go.transform.localScale = new Vector3(size, size, 1f);
        go.layer = LayerMask.NameToLayer(layer);
        go.AddComponent<Collider2D>();
        return go;
    }

    static GameObject Body(string name, float size, string layer)
    {
        GameObject go = Solid(name, size, layer);
        go.AddComponent<Rigidbody2D>();
        return go;
    }

    static Collider Clickable(string name, Transform parent, float x, float y, float width)
    {
        GameObject go = Sprite(name, parent, x, y).gameObject;
        go.transform.localScale = new Vector3(width, 1.5f, 1f);
        go.AddComponent<Button>();
        return go.AddComponent<Collider>();
    }

    static void Pin(GameObject go, Renderer gfx, SidePositioning.HorizontalPosition side, GameObject menuCamera)
    {
        SidePositioning pin = go.AddComponent<SidePositioning>();
        pin.gfx = gfx;
        pin.horiziontalPosition = side;
        pin.verticalPosition = SidePositioning.VerticalPosition.top;
        pin.mainCamera = menuCamera.GetComponent<Camera>();
    }

    // the back turns the bullet spawner about the character; it starts facing down the screen
    static Transform Back(GameObject character, out Transform bulletSpawner)
    {
        Transform back = Make("Back", character.transform, 0f, 0f).transform;
        // Forward points down the screen (-y) with +z as up, so the spawner's local z of 1.2 puts
        // it 1.2 units below the character at the start.
        back.rotation = Quaternion.LookRotation(new Vector3(0f, -1f, 0f), Vector3.forward);
        bulletSpawner = Make("BulletSpawner", back, 0f, 0f).transform;
        bulletSpawner.localPosition = new Vector3(0f, 0f, 1.2f);
        return back;
    }

    static AnimationController Character(GameObject go, bool player)
    {
        go.AddComponent<Animation>();
        AnimationController controller = go.AddComponent<AnimationController>();
        controller.player = player;
        // Materials are named after the object, such as HeroTalk and HeroFace; there are 3 talk
        // textures and 15 face textures.
        controller.textMaterial = new Material { name = go.name + "Talk" };
        controller.smileMaterial = new Material { name = go.name + "Face" };
        controller.textTextures = Textures(3);
        controller.faceTextures = Textures(15);
        return controller;
    }

    static List<Texture2D> Textures(int count)
    {
        List<Texture2D> textures = new List<Texture2D>();
        for (int i = 0; i < count; i++)
            textures.Add(new Texture2D(1, 1) { name = "texture" + i });
        return textures;
    }

    static List<Transform> Ring(string name, Transform parent, int count, float radius)
    {
        List<Transform> points = new List<Transform>();
        for (int i = 0; i < count; i++)
        {
            // Angles step by 360/count degrees, anticlockwise from the +x axis.
            double angle = 2 * System.Math.PI * i / count;
            points.Add(Make(name + i, parent, radius * (float)System.Math.Cos(angle), radius * (float)System.Math.Sin(angle)).transform);
        }
        return points;
    }

    static AudioSource Music(string name, Transform parent)
    {
        AudioSource source = Make(name, parent, 0f, 0f).AddComponent<AudioSource>();
        // Music clips last 120 seconds and loop, so isPlaying stays true after Play until Stop.
        source.clip = new AudioClip { name = name, length = 120f };
        source.loop = true;
        return source;
    }
}
