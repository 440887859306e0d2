// Does Unity's part at start: makes the game scene's objects with the fields the scene sets,
// the pooled and Resources prefabs, tags and colliders, then loads it. Art and sound are
// blank placeholders with a name; digit sprites are named "0".."9".
using UnityEngine;

public static class Scene
{
    static Sprite[] digits;

    /// <summary>
    /// Order matters. Engine state and the game's statics are reset first, so a repeated build
    /// starts from the menu with the bird at x 0. Engine.Load runs last, after every object and
    /// resource exists.
    /// </summary>
    public static void Build()
    {
        Engine.Reset();
        // Code that branches on the platform takes the Android path.
        Application.platform = RuntimePlatform.Android;
        GameManager.GameMode = GameManager.GameModes.Menu;
        Bird.xPosition = 0;
        digits = new Sprite[10];
        // One shared set of ten digit sprites, where index i is the sprite named i. Every digit
        // display below is given this same array.
        for (int i = 0; i < 10; i++) digits[i] = new Sprite { name = i.ToString() };

        // The camera's x of 3 equals the bird's start x of 0 plus Bird.CameraOffset of 3, so
        // following the bird does not make it jump.
        GameObject camera = Make("Main Camera", null, 3, 1.5f, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        GameObject floor = Make("Floor");
        GameObject[] platforms = new GameObject[4];
        for (int i = 0; i < platforms.Length; i++)
        {
            // Four 8-wide platforms centred at x −10, −2, 6 and 14 cover −14 to 18 with no gaps.
            // Their top edge sits at −4.5 + 0.5 = −4. The "floor" tag makes Bird end the game on
            // contact.
            platforms[i] = Make("Floor" + i, floor, -10 + 8 * i, -4.5f);
            platforms[i].tag = "floor";
            Box(platforms[i], 8, 1);
        }
        // The looper is a child of the camera, so it stays 18.5 units behind the view and moves
        // with it.
        GameObject looper = Make("BackgroundLooper", camera, -18.5f, 0);
        Box(looper, 1, 30).isTrigger = true;
        looper.AddComponent<Rigidbody2D>().isKinematic = true;
        BackgroundLooper backgroundLooper = looper.AddComponent<BackgroundLooper>();
        backgroundLooper.platforms = platforms;
        // A loop size of 32 equals 4 platforms × 8 width, the span the row covers.
        backgroundLooper.PlatformLoopSize = 32;
        for (int i = 0; i < 2; i++)
        {
            // Two mountains at x 0 and 10, each with the same move speed.
            Mountain mountain = Make("Mountain" + i, null, 10 * i, -1).AddComponent<Mountain>();
            mountain.MoveSpeed = 1.5f;
        }
        Make("Sun", null, 8, 6).AddComponent<Rotator>();

        SoundManager sound = Make("SoundManager").AddComponent<SoundManager>();
        sound.ClickSound = Clip("Click");
        sound.CoconutSound = Clip("Coconut");
        sound.MonkeyLaugh = Clip("MonkeyLaugh");
        sound.SnakeAttack = Clip("SnakeAttack");
        sound.CoinSound = Clip("Coin");
        sound.ArrowShoot = Clip("ArrowShoot");
        sound.PauseSound = Clip("Pause");
        sound.LevelClearedSound = Clip("LevelCleared");
        sound.StarSound = Clip("Star");
        sound.LevelUnlockSound = Clip("LevelUnlock");
        sound.FlapSound = Clip("Flap");
        sound.HitSound = Clip("Hit");
        Make("ScoreManager").AddComponent<ScoreManager>();
        Make("SocialConnect").AddComponent<SocialConnect>();
        GameObject ads = Make("MyAdRotator");
        ads.AddComponent<AdNetwork>();
        ads.AddComponent<MyAdRotator>();
        Make("AdRotatorConfig").AddComponent<AdRotatorConfig>();

        // The menu sits at the camera's starting x and y.
        GameObject menu = Make("MainMenu", null, 3, 1.5f);
        // Each button's object name is also its action, so "touch Play" in Program finds it by
        // that name.
        foreach (string action in new[] { "Play", "Connect", "Invite", "HighScores", "Share", "Rate", "Facebook", "GooglePlus", "Twitter", "Settings", "Achievements" })
            Button(action, menu);
        FacebookConnection facebook = Make("FacebookConnection").AddComponent<FacebookConnection>();
        // These lookups must follow the menu buttons' creation, because they find the buttons by
        // name.
        facebook.ConnectButton = GameObject.Find("Connect");
        facebook.InviteButton = GameObject.Find("Invite");
        // Invite starts hidden. Only Connect shows on the first menu.
        facebook.InviteButton.SetActive(false);

        // The bird starts at (0, 2). It stays kinematic here, and Bird.Update turns its physics on
        // only in Fly mode. The gravity scale of 1.5 applies from then on.
        GameObject bird = Make("Bird", null, 0, 2);
        Box(bird, 0.6f, 0.5f);
        Rigidbody2D body = bird.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        body.gravityScale = 1.5f;
        bird.AddComponent<Bird>();

        GameObject manager = Make("GameManager");
        manager.tag = "GameManager";
        manager.AddComponent<AudioSource>().clip = Clip("MenuMusic");
        GameManager game = manager.AddComponent<GameManager>();
        game.version = 1142;
        game.MainMenu = menu;
        game.BirdRef = bird;
        // The pause button is a root object, not part of the menu. It starts hidden, and Bird
        // shows it on the first tap in Ready mode.
        game.PauseButton = Button("Pause", null);
        game.PauseButton.SetActive(false);
        game.GamePlay = Make("GamePlay");
        game.GamePlay.SetActive(false);
        // The distance text lives under GamePlay, so it is shown only while GamePlay is active.
        // Program's show reads its text.
        game.DistanceRef = Make("Distance", game.GamePlay);
        game.DistanceRef.AddComponent<GUIText>();
        game.PauseMenu = Make("PauseMenu");
        game.PauseMenu.SetActive(false);
        foreach (string action in new[] { "Resume", "PauseReload", "PauseBackMenu" }) Button(action, game.PauseMenu);
        game.GameOver = GameOverScreen();

        // Pooled prefabs default to x 1000, far ahead of play, so an unused original never meets
        // the bird.
        PoolManager pools = Make("PoolManager").AddComponent<PoolManager>();
        pools.WarningPrefab = Prefab("Warning", 0.5f, 0.5f, false);
        pools.WarningPrefab.AddComponent<Warning>();
        pools.DustEffect = Prefab("Dust", 0.5f, 0.5f, false);
        pools.DustEffect.AddComponent<Dust>();
        pools.CoinPrefab = Prefab("Coin", 0.5f, 0.5f, true);
        pools.CoinPrefab.tag = "coin";
        pools.CoinPrefab.GetComponent<BoxCollider2D>().isTrigger = true;
        pools.CoinPrefab.AddComponent<Coin>();
        pools.CoinSparklePrefab = Prefab("CoinSparkle", 0.5f, 0.5f, false);
        pools.HunterPrefab = ShooterPrefab("Hunter", "Arrow");
        pools.CavemenPrefab = ShooterPrefab("Caveman", "Spear");
        // The hive hangs at y 6.5. BeeHive records this height in Awake and restores it on every
        // enable. Gravity 1 applies once its drop turns kinematic off.
        pools.BehivePrefab = Prefab("BeeHive", 0.8f, 1, true, 1000, 6.5f);
        pools.BehivePrefab.AddComponent<BeeHive>();
        Body(pools.BehivePrefab, 1);
        // With width 0 the see-saw root has no collider. Only its wood and coconut parts collide.
        pools.SeeSawPrefab = Prefab("SeeSaw", 0, 0, false, 1000, -3.2f);
        SeeSaw seeSaw = pools.SeeSawPrefab.AddComponent<SeeSaw>();
        seeSaw.Wood = Part("Wood", pools.SeeSawPrefab, 3, 0.3f, 0, 0);
        seeSaw.Coconut = Part("Coconut", pools.SeeSawPrefab, 0.5f, 0.5f, 1.2f, 0.4f);
        Body(seeSaw.Wood, 0);
        Body(seeSaw.Coconut, 0);
        pools.CoconutBunchPrefab = Prefab("CoconutBunch", 1.5f, 1.5f, true, 1000, 5);
        pools.MonkeyPrefab = Prefab("Monkey", 0, 0, false);
        Monkey monkey = pools.MonkeyPrefab.AddComponent<Monkey>();
        monkey.Coconut = Part("Coconut", pools.MonkeyPrefab, 0.4f, 0.4f, 0, 0);
        Body(monkey.Coconut, 1);
        pools.SnakePrefab = Prefab("Snake", 0.6f, 3, true);
        pools.SnakePrefab.AddComponent<Animator>();
        pools.SnakePrefab.AddComponent<AudioSource>().clip = Clip("SnakeHiss");
        Snake snake = pools.SnakePrefab.AddComponent<Snake>();
        // The tongue gets no collider because its width is 0. Part adds a box only for a positive
        // width.
        snake.Tongue = Part("Tongue", pools.SnakePrefab, 0, 0, 0, -1.6f);
        pools.JaguarPrefab = Prefab("Jaguar", 1.6f, 0.8f, true);
        pools.RotatintTreePrefab = Prefab("RotatingTree", 1, 4, true);
        // The back gear is a sprite with no collider.
        pools.RotatintTreePrefab.AddComponent<RotatingTree>().BackGear = Part("BackGear", pools.RotatintTreePrefab, 0, 0, 0, 0);
        pools.TNTPrefab = TNTPrefab();
        pools.EaglePrefab = Prefab("Eagle", 1.2f, 0.6f, true);
        pools.EaglePrefab.AddComponent<Eagle>();

        GameObject level = Make("Hazard");
        GameObject trunkParent = Make("Trunks", level);
        GameObject[] trunks = new GameObject[6];
        for (int i = 0; i < trunks.Length; i++)
        {
            // Six trunk objects wait at x −100, behind the start, until the level places them.
            trunks[i] = Make("Trunk" + i, trunkParent, -100, 0);
            foreach (string part in new[] { "Top", "Bottom" })
            {
                // Each half is a 1×8 box tagged "trunk". Bird treats any non-floor collision as a
                // hit: the first one makes it featherless and the second ends the game.
                Box(Make(part, trunks[i]), 1, 8).gameObject.tag = "trunk";
                trunks[i].transform.Find(part).gameObject.AddComponent<SpriteRenderer>();
            }
            Make("Bush", trunks[i]).AddComponent<SpriteRenderer>();
            Trunk trunk = trunks[i].AddComponent<Trunk>();
            // Both halves of every trunk have their move flags set.
            trunk.MoveTopTrunk = trunk.MoveBottomTrunk = true;
        }
        Hazard hazard = level.AddComponent<Hazard>();
        hazard.trunkPrefabs = trunks;
        hazard.FallingTrunk = Make("FallingTrunk", level, -100, 0);
        Box(hazard.FallingTrunk, 1, 2.3f);
        Body(hazard.FallingTrunk, 1);
        // The end flag is a 30-tall trigger, so the bird passes through it at any height. Bird
        // compares the trigger it enters with this exact object to clear the level.
        hazard.EndFlagRef = Make("EndFlag", level, -100, 0);
        Box(hazard.EndFlagRef, 1, 30).isTrigger = true;

        // Registered under these names so the game can load them by name. Screens created this way
        // get the "(Clone)" names that Program looks for.
        Engine.AddResource("LevelCleared", LevelClearedPrefab());
        Engine.AddResource("ModeSelection", ModeSelectionPrefab());
        Engine.AddResource("SelectLevel", SelectLevelPrefab());
        Settings settings = Make("Settings").AddComponent<Settings>();
        // Settings and RateUs are made as scene objects, given their textures, and then registered
        // as resources.
        settings.Background = Texture("SettingsBackground", 512, 320);
        settings.GrayBackground = Texture("Gray", 4, 4);
        settings.VolumeBars = new Texture[6];
        for (int i = 0; i < 6; i++) settings.VolumeBars[i] = Texture("VolumeBar" + i, 160, 64);
        settings.MuteIcon = Texture("Mute", 64, 64);
        Engine.AddResource("Settings", settings.gameObject);
        RateUs rate = Make("RateUs").AddComponent<RateUs>();
        rate.GrayBackground = Texture("Gray", 4, 4);
        rate.RateUsTexture = Texture("RateUs", 512, 384);
        Engine.AddResource("RateUs", rate.gameObject);

        // Loading comes last, once the scene and every resource are in place.
        Engine.Load();
    }

    /// <summary>
    /// The position is local to the parent, or world-space for a root object.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// Bodies start kinematic with their gravity already set. Scripts such as Monkey, Shooter and
    /// BeeHive later turn kinematic off, and the object then falls at that gravity.
    /// </summary>
    static void Body(GameObject go, float gravity)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        body.gravityScale = gravity;
    }

    /// <summary>
    /// Every part gets a sprite renderer. It gets a box collider only when the width is positive.
    /// </summary>
    static GameObject Part(string name, GameObject parent, float width, float height, float x, float y)
    {
        GameObject part = Make(name, parent, x, y);
        part.AddComponent<SpriteRenderer>();
        if (width > 0) Box(part, width, height);
        return part;
    }

    /// <summary>
    /// The made object is handed to Engine.Prefab, and the object that call returns is the one that
    /// receives the renderer and collider.
    /// </summary>
    static GameObject Prefab(string name, float width, float height, bool collider, float x = 1000, float y = 0)
    {
        GameObject prefab = Engine.Prefab(Make(name, null, x, y));
        prefab.AddComponent<SpriteRenderer>();
        if (collider) Box(prefab, width, height);
        return prefab;
    }

    /// <summary>
    /// Hunter and Caveman differ only in name and projectile. Both are tagged "hunter", and each
    /// projectile starts 0.5 above its owner with an Arrow component and light gravity of 0.3.
    /// </summary>
    static GameObject ShooterPrefab(string name, string projectile)
    {
        GameObject prefab = Prefab(name, 0.8f, 1.6f, true);
        prefab.tag = "hunter";
        Shooter shooter = prefab.AddComponent<Shooter>();
        shooter.Projectile = Part(projectile, prefab, 0.6f, 0.15f, 0, 0.5f);
        shooter.Projectile.AddComponent<Arrow>();
        Body(shooter.Projectile, 0.3f);
        return prefab;
    }

    /// <summary>
    /// The TNT crate sits on the ground at y −3.5. The basket, its bits and the coconuts hang about
    /// 9 units above the crate. All loose pieces get gravity-1 bodies that stay kinematic until a
    /// script releases them.
    /// </summary>
    static GameObject TNTPrefab()
    {
        GameObject prefab = Prefab("TNT", 0, 0, false, 1000, -3.5f);
        TNT tnt = prefab.AddComponent<TNT>();
        tnt.ExplosionSound = Clip("Explosion");
        tnt.TNTRef = Part("Box", prefab, 1, 1, 0, 0);
        tnt.ExplodedRef = Part("Exploded", prefab, 0, 0, 0, 0);
        tnt.ExplodeBits = new[] { Part("Bit0", prefab, 0.3f, 0.3f, -0.3f, 0.5f), Part("Bit1", prefab, 0.3f, 0.3f, 0.3f, 0.5f) };
        tnt.BasketRef = Part("Basket", prefab, 0, 0, 0, 9);
        tnt.BrokenBasket = Part("BrokenBasket", prefab, 0, 0, 0, 9);
        tnt.Basketbits = new[] { Part("BasketBit0", prefab, 0.3f, 0.3f, -0.4f, 9), Part("BasketBit1", prefab, 0.3f, 0.3f, 0.4f, 9) };
        tnt.CoconutRefs = new[] { Part("Coconut0", prefab, 0.4f, 0.4f, -0.3f, 8.8f), Part("Coconut1", prefab, 0.4f, 0.4f, 0.3f, 8.8f) };
        tnt.DustEffects = new[] { Part("Dust", prefab, 0, 0, 0, 0) };
        foreach (GameObject part in tnt.ExplodeBits) Body(part, 1);
        foreach (GameObject part in tnt.Basketbits) Body(part, 1);
        foreach (GameObject part in tnt.CoconutRefs) Body(part, 1);
        // The TNT's dust effect starts hidden.
        tnt.DustEffects[0].SetActive(false);
        return prefab;
    }

    /// <summary>
    /// The game-over screen starts hidden. Only the survival panel gets digits: four for the score
    /// and four for the best score, all drawn from the shared digit sprites.
    /// </summary>
    static GameObject GameOverScreen()
    {
        GameObject screen = Make("GameOver");
        screen.SetActive(false);
        screen.AddComponent<AudioSource>().clip = Clip("ScoreCount");
        GameOver gameOver = screen.AddComponent<GameOver>();
        gameOver.ClassicGameOver = Make("ClassicGameOver", screen);
        gameOver.SurvivalGameOver = Make("SurvivalGameOver", screen);
        gameOver.ScoreDigits = Digits("Score", 4, gameOver.SurvivalGameOver);
        gameOver.BestScoreDigits = Digits("Best", 4, gameOver.SurvivalGameOver);
        gameOver.AllDigits = digits;
        Button("GameOverRetry", screen);
        Button("GameOverBack", screen);
        return screen;
    }

    static GameObject LevelClearedPrefab()
    {
        GameObject prefab = Make("LevelCleared");
        prefab.AddComponent<AudioSource>().clip = Clip("ScoreCount");
        LevelCleared cleared = prefab.AddComponent<LevelCleared>();
        cleared.LevelClearedTexture = Texture("LevelCleared", 512, 400);
        cleared.GrayOverlay = Texture("Gray", 4, 4);
        cleared.ScoreFont = new Font { name = "ScoreFont" };
        cleared.Stars = new[] { Texture("Star1", 64, 64), Texture("Star2", 64, 64), Texture("Star3", 64, 64) };
        return prefab;
    }

    /// <summary>
    /// Six digits show stars for classic mode and four show meters for survival.
    /// </summary>
    static GameObject ModeSelectionPrefab()
    {
        GameObject prefab = Make("ModeSelection");
        ModeSelection mode = prefab.AddComponent<ModeSelection>();
        mode.ClassicDigits = Digits("Stars", 6, prefab);
        mode.SurvivalDigits = Digits("Meters", 4, prefab);
        mode.numbers = digits;
        foreach (string action in new[] { "ClassicMode", "SurvivalMode", "ExitSelectMode" }) Button(action, prefab);
        return prefab;
    }

    /// <summary>
    /// Each level entry has four star objects (for 0 to 3 stars), a locked marker and three number
    /// digits. The page gets the Levels container plus paging and exit buttons.
    /// </summary>
    static GameObject SelectLevelPrefab()
    {
        GameObject item = Engine.Prefab(Make("Level"));
        LevelNumber number = item.AddComponent<LevelNumber>();
        number.StarSprites = new GameObject[4];
        for (int i = 0; i < 4; i++) number.StarSprites[i] = Make("Stars" + i, item);
        number.LockedSprited = Make("Locked", item);
        number.digits = Digits("Digit", 3, item);
        number.AllNumbers = digits;

        GameObject prefab = Make("SelectLevel");
        prefab.tag = "SelectLevel";
        LevelSelection selection = prefab.AddComponent<LevelSelection>();
        selection.LevelPrefab = item;
        selection.Levels = Make("Levels", prefab);
        selection.PrevButton = Button("PrevPage", prefab);
        selection.NextButton = Button("NextPage", prefab);
        Button("ExitSelectLevel", prefab);
        return prefab;
    }

    /// <summary>
    /// Renderers are named name0, name1 and so on up to count − 1, one child each.
    /// </summary>
    static SpriteRenderer[] Digits(string name, int count, GameObject parent)
    {
        SpriteRenderer[] renderers = new SpriteRenderer[count];
        for (int i = 0; i < count; i++) renderers[i] = Make(name + i, parent).AddComponent<SpriteRenderer>();
        return renderers;
    }

    /// <summary>
    /// The action string is both the object's name and its Button action, which is what lets
    /// Program touch a button by its action.
    /// </summary>
    static GameObject Button(string action, GameObject parent)
    {
        GameObject go = Make(action, parent);
        go.AddComponent<Button>().Action = action;
        return go;
    }

    /// <summary>
    /// Clips and textures carry only a name and, for textures, a size.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static Texture Texture(string name, int width, int height)
    {
        return new Texture { name = name, width = width, height = height };
    }
}
