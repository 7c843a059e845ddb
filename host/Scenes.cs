// The game's scenes and prefabs, built from code in place of Unity's scene and prefab files (which are not here):
// each builder creates the GameObjects, names, tags, components and wiring that the scripts of that scene look up.
// Scenes: 0 splash, 1 test scripts, 2 the game, 3 "prologue". Register() once, then Start(n) (the host and tests).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>
    /// Instance fields of any visibility. Set uses these flags as they are, while Fill adds
    /// DeclaredOnly so that each class in a script's inheritance chain gives up only its own
    /// fields.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// The assembly that holds the game's scripts. Fill stops climbing base types once it leaves
    /// this assembly, and it skips component fields whose type is one of these scripts.
    /// </summary>
    static readonly Assembly game = typeof(csData).Assembly;
    /// <summary>
    /// Set by the first Register call, so the prefabs are built only once while the scene builders
    /// are registered on every call.
    /// </summary>
    static bool registered;
    /// <summary>
    /// Every parentless GameObject that Go makes is appended here. Game clears the list after
    /// Globals, runs Fill on what is left once all wiring is done, then clears it again.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    // Prefabs used by the pools (Unity would reference them from the scene file).
    static GameObject enemy, boss, dragon, particle, effect, bossProjectile, sprite, coin, hud, sample;
    /// <summary>
    /// Filled by Prefabs: six map pieces, seven road items and two pool cell templates.
    /// </summary>
    static GameObject[] maps, items, templates;

    public static void Register()
    {
        // The four scene builders are registered on every call, even a repeated one.
        SceneManager.Register(0, "splash", Splash);
        SceneManager.Register(1, "test", Test);
        SceneManager.Register(2, "game", Game);
        SceneManager.Register(3, "prologue", Prologue);
        // The guard sits after the registrations, so calling Register again only skips the prefab
        // building.
        if (registered) return;
        registered = true;
        Prefabs();
    }

    // Loads scene n; past the splash, what the splash leaves behind (the kept GameData object) is made and started first.
    public static void Start(int n)
    {
        // Scenes 2 and 3 expect GameData to exist already, so it is made and given one frame
        // first. Scene 0 makes it inside Splash, and scene 1 does not use it. Start(2) runs:
        // Globals, Frame, LoadScene(2), which runs Game, then Frame.
        if (n >= 2) { Globals(); Engine.Frame(); }
        SceneManager.LoadScene(n);
        Engine.Frame();
    }

    // The object csData keeps across scenes (DontDestroyOnLoad keeps its whole GameObject): the string table, the save
    // data, the launch count, the info tables, Tapjoy, the server time and Play Games. The splash creates it.
    public static void Globals()
    {
        // Returns at once if a csData is already present, so Splash, Prologue, Game and Start can
        // each call this without making a second GameData.
        if (UnityEngine.Object.FindObjectOfType<csData>() != null) return;
        Go("GameData", null, typeof(Linguist), typeof(csData), typeof(csInternet), typeof(csInfo), typeof(csTapjoy), typeof(csTimer), typeof(csGooglePlay));
    }

    static void Splash()
    {
        Globals();
        GameObject splash = Go("Splash", null, typeof(csSplash), typeof(csGajja), typeof(csApp42));
        // The text is "v" followed by the host assembly's version. The label starts inactive and
        // is handed to csSplash's "version" field through reflection.
        UILabel version = Label("version", splash, "v" + typeof(Scenes).Assembly.GetName().Version);
        version.gameObject.SetActive(false);
        Set(splash.GetComponent<csSplash>(), "version", version.gameObject);
        Set(splash.GetComponent<csSplash>(), "barLbl", Label("BarLabel", splash, ""));
        Label("StateLabel", null, "loading");
        // A null parent puts the save prompt at the root in the splash scene, while Game parents
        // it under the UI root.
        GoogleSaveBox(null);
    }

    static void Test()
    {
        // Needs the sample prefab, so Register must run before this scene loads.
        Go("Sample", null, typeof(csSample)).GetComponent<csSample>().prefab = sample;
        Go("Simulation", null, typeof(csSimulation));
        // The particle test gets a one-element array holding the shared effect prefab.
        Go("TestParticle", null, typeof(csTestParticle)).GetComponent<csTestParticle>().gos = new[] { effect };
    }

    static void Prologue()
    {
        Globals();
        Go("Prologue", null, typeof(csPrologue));
    }

    // --- scene 2: the game ---
    static void Game()
    {
        Globals();
        // Clearing after Globals keeps GameData and the prefabs made by Register out of the Fill
        // pass at the end of this method.
        roots.Clear();
        GameObject camera = Go("Main Camera", null, typeof(Camera), typeof(csCamera));
        // Tagged MainCamera, and csCamera follows the player that is assigned below.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 1f, -10f);

        // The hero (index 0, tagged Player) and the seven mercenaries, hidden until hired; each has Body/weapon.
        var stats = new csStat[(int)CLASS_TYPE.END];
        // All four arrays are indexed by CLASS_TYPE. Index 0 is the hero, so mercs[0] stays null.
        var weapons = new csWeapon[(int)CLASS_TYPE.END];
        var mercs = new csNPC[(int)CLASS_TYPE.END];
        var looks = new tk2dSprite[(int)CLASS_TYPE.END];
        for (int i = 0; i < (int)CLASS_TYPE.END; i++)
        {
            // Index 0 is named "Hero" and gets csPlayer. Every other index is named after its
            // lowercased CLASS_TYPE value and gets csNPC.
            GameObject unit = Go(i == 0 ? "Hero" : ((CLASS_TYPE)i).ToString().ToLower(), null, typeof(csStat), typeof(csWeapon),
                i == 0 ? typeof(csPlayer) : typeof(csNPC), typeof(Animation));
            // Units are spaced 0.4 units to the left per index, so index 3 sits at x = -1.2.
            unit.transform.position = Vector3.left * 0.4f * i;
            GameObject body = Go("Body", unit, typeof(tk2dSprite));
            // "weapon" is an empty child of Body, reached only by name.
            Go("weapon", body);
            stats[i] = unit.GetComponent<csStat>();
            weapons[i] = unit.GetComponent<csWeapon>();
            looks[i] = body.GetComponent<tk2dSprite>();
            if (i == 0)
            {
                // Only the hero gets the Player tag and an HP bar, and the loop skips the
                // mercenary wiring for it.
                unit.tag = "Player";
                Go("HP", unit, typeof(tk2dClippedSprite));
                continue;
            }
            mercs[i] = unit.GetComponent<csNPC>();
            // npcID holds the class index, set through reflection so it also works if the field is
            // not public.
            Set(mercs[i], "npcID", i);
            Set(mercs[i], "addEvent", true);
            unit.SetActive(false);
        }
        // The csPlayer is reached through the hero's csStat, because both sit on the same
        // GameObject.
        csPlayer player = stats[0].GetComponent<csPlayer>();
        camera.GetComponent<csCamera>().playerSc = player;

        // The UI: its camera (touches are read through it), the HUD root, the tap area and the named panels.
        GameObject ui = Go("UI Root", null, typeof(UIRoot), typeof(csUIRootModifier));
        Go("Camera", ui, typeof(Camera), typeof(UICamera));
        Go("HUD", ui, typeof(csHUDRoot));
        // A tagged collider of 100000 by 100000 covers any touch position, so a tap anywhere on
        // the screen hits it.
        GameObject tapArea = Go("TapArea", ui, typeof(BoxCollider2D));
        tapArea.tag = "Tap";
        tapArea.GetComponent<BoxCollider2D>().size = new Vector2(100000f, 100000f);
        Go("Tap", tapArea);
        Go("BattleEasy", ui);
        UIWidget battleUI = Go("BattleUI", ui, typeof(UIWidget)).GetComponent<UIWidget>();
        GameObject town = Go("DefaultPanel0", ui);
        foreach (string name in new[] { "RoadToDragonBtn", "StartingPointBackSprite", "KeySprite" }) Go(name, town);
        GameObject fever = Go("GoldenKnightFeverSprites", town);
        var parts = new UISprite[5];
        // Five sprites, golden_0 to golden_4, all starting black; they are handed to csMove
        // further down.
        for (int i = 0; i < 5; i++)
        {
            parts[i] = Go("golden_" + i, fever, typeof(UISprite)).GetComponent<UISprite>();
            parts[i].color = Color.black;
        }

        GameObject setting = Go("SettingBox", ui);
        foreach (string name in new[] { "AutoModeLabel", "ShakeModeLabel", "BatteryModeLabel" }) Label(name, setting, "");
        Bestiary(ui);
        GoogleSaveBox(ui);

        GameObject quitBox = Go("QuitBox", ui);
        // Parked 1000 units above its parent until code moves it into view.
        quitBox.transform.localPosition = Vector3.up * 1000f;
        Label("QuitBoxLabel", quitBox, "");
        var quitBtns = new Transform[3];
        for (int i = 0; i < 3; i++) quitBtns[i] = Go("QuitBtn" + i, quitBox).transform;
        // Of the three quit buttons, only QuitBtn1 starts inactive.
        quitBtns[1].gameObject.SetActive(false);
        GameObject warnBox = Go("WarnBox", quitBox);
        GameObject overBox = Go("OverBox", ui);
        overBox.transform.localPosition = Vector3.up * 1000f;
        // csLocalize is given the RESTART string id for this label's text.
        Label("RestartBtnLabel", overBox, "").gameObject.AddComponent<csLocalize>().id = StringUID.RESTART;
        GameObject credit = Go("CreditBox", ui);
        // The credit text starts 800 units below its box, and the whole box starts inactive.
        Go("Label", credit, typeof(UILabel)).transform.localPosition = Vector3.down * 800f;
        credit.SetActive(false);
        // The cash shop's entries: 1 the beginner pack (first 24 hours), 4 the speed unlock.
        GameObject shop = Go("CashShop", ui);
        var cashes = new Transform[5];
        for (int i = 0; i < 5; i++) cashes[i] = Go("Cash" + i, shop).transform;
        // Cash1 gets a UILabel and csBeginnerPack on the same object and starts inactive.
        cashes[1].gameObject.AddComponent<UILabel>();
        cashes[1].gameObject.AddComponent<csBeginnerPack>();
        cashes[1].gameObject.SetActive(false);
        Label("FullSpeedText", cashes[4].gameObject, "");
        Label("FullSpeedStarLabel", cashes[4].gameObject, "");
        // Each label is named after its StringUID and localized through csLocalize with that same
        // id.
        foreach (var id in new[] { StringUID.BRONZE_WEAPON, StringUID.SILVER_WEAPON, StringUID.GOLD_WEAPON })
            Label(id.ToString(), shop, "").gameObject.AddComponent<csLocalize>().id = id;

        // Side windows (they slide in from the right) with their covers and sub panels, and the boxes that drop down.
        GameObject mercWindow = RightWindow(ui, "MercWindow");
        // Three sub panels of the mercenary window, each starting inactive.
        foreach (string name in new[] { "WeaponPanel2", "MercLookPanel2", "BookPanel2" }) Go(name, mercWindow).SetActive(false);
        GameObject rightTutorial = Go("RightTutorialPanel2", mercWindow);
        rightTutorial.SetActive(false);
        GameObject lookPanel = Go("LookPanel2", mercWindow);
        GameObject scroll = Go("LookScrollViewPanel3", lookPanel, typeof(UIPanel));
        GameObject inner = Go("Inner", scroll);
        // Nine children named "0" to "8" under the look scroll view's Inner.
        for (int i = 0; i < 9; i++) Go(i.ToString(), inner);
        Go("LookBackground", lookPanel);
        lookPanel.SetActive(false);
        GameObject meatWindow = RightWindow(ui, "MeatWindow");
        Go("FallbackWindow", ui);
        // The fade sprite starts fully transparent.
        Go("FallbackFadeout", ui, typeof(UISprite)).GetComponent<UISprite>().alpha = 0f;
        Go("Guardianship", ui).SetActive(false);
        GameObject dropdown = Go("Dropdown", ui);
        // Three children named "0" to "2", under a dropdown that starts inactive.
        for (int i = 0; i < 3; i++) Go(i.ToString(), dropdown);
        dropdown.SetActive(false);
        GameObject help = Go("HelpWindow", ui);
        help.SetActive(false);
        // The forge's and the companion draw's pop-ups (their buttons pass them with these sprites and labels).
        GameObject chests = Go("WeaponChests", mercWindow);
        // Three chest children named "0" to "2" inside the mercenary window.
        for (int i = 0; i < 3; i++) Go(i.ToString(), chests);
        GameObject weaponBox = Go("WeaponBox", ui);
        Go("HammerSprite", weaponBox, typeof(UISprite));
        Go("WeaponIronSprite", weaponBox, typeof(UISprite));
        Label("WeaponPriceLabel", weaponBox, "");
        GameObject bbokiBox = Go("BbokiBox", ui);
        Go("BbokiIronSprite", bbokiBox, typeof(UISprite));
        Label("BbokiPriceLabel", bbokiBox, "");
        foreach (GameObject box in new[] { weaponBox, bbokiBox })
        {
            // Both pop-ups are parked 1000 units up and inactive until their buttons show them.
            box.transform.localPosition = Vector3.up * 1000f;
            box.SetActive(false);
        }

        // The game controller with the components it fetches, and the managers (one object each).
        GameObject gc = Go("GameController", null, typeof(csGameController), typeof(csMove), typeof(csSpawn), typeof(csGaugeManager),
            typeof(csSoundManager), typeof(csItemManager), typeof(csScoreManager), typeof(csBossManager), typeof(csSkillManager));
        csGameController control = gc.GetComponent<csGameController>();
        // Fields assigned here are not null when Fill runs, so Fill leaves them as wired.
        control.quitBox = quitBox;
        control.quitBtns = quitBtns;
        control.warnBox = warnBox;
        control.overBox = overBox;
        control.settingBox = setting;
        control.creditBox = credit;
        control.casheTfs = cashes;
        gc.GetComponent<csMove>().goldenKnightParts = parts;
        csSoundManager sound = gc.GetComponent<csSoundManager>();
        // Eight channels play from 24 generated clips named sound0 to sound23.
        sound.channelCount = 8;
        sound.clips = Clips("sound", 24);
        csSpawn spawn = gc.GetComponent<csSpawn>();
        // The pools are set by field name through reflection, each holding one prefab. The maps
        // and items arrays become six and seven pools in the same order.
        Set(spawn, "enemyPool", new csSpawn.Pool { pooledObject = enemy });
        Set(spawn, "bossPool", new csSpawn.Pool { pooledObject = boss });
        Set(spawn, "dragonPool", new csSpawn.Pool { pooledObject = dragon });
        Set(spawn, "mapPools", Array.ConvertAll(maps, m => new csSpawn.Pool { pooledObject = m }));
        Set(spawn, "itemPools", Array.ConvertAll(items, m => new csSpawn.Pool { pooledObject = m }));
        // Both buttons call ShowRightWindow with their own window as the argument, and each also
        // gets a UIToggle.
        Button("ShowMercWindowBtn", ui, control, "ShowRightWindow", mercWindow).AddComponent<UIToggle>();
        Button("ShowMeatWindowBtn", ui, control, "ShowRightWindow", meatWindow).AddComponent<UIToggle>();

        csHeroManager heroes = Go("HeroManager", null, typeof(csHeroManager)).GetComponent<csHeroManager>();
        heroes.statScs = stats;
        heroes.weaponScs = weapons;
        // heroScs keeps index 0 null, because the hero has no csNPC.
        heroes.heroScs = mercs;
        heroes.playerSc = player;
        csObjectPool pool = Go("ObjectPool", null, typeof(csObjectPool)).GetComponent<csObjectPool>();
        // Twenty pool entries that all share the particle prefab.
        pool.particleList = Pools(particle, 20);
        // Loads back the inactive projectile that Prefabs registered under "projectile".
        pool.projectileList = Pools(Resources.Load("projectile") as GameObject, 8);
        pool.bossProjectileList = Pools(bossProjectile, 20);
        pool.templateList = Array.ConvertAll(templates, t => new csObjectPool.Pool { pooledObject = t });
        pool.spritePool = new csObjectPool.Pool { pooledObject = sprite };
        pool.coinPool = new csObjectPool.Pool { pooledObject = coin };
        pool.hudPool = new csObjectPool.Pool { pooledObject = hud };

        Go("EventManager", null, typeof(csEventManager));
        Go("HUDManager", null, typeof(csHUDManager));
        Go("NPCManager", null, typeof(csNPCManager));
        // Three skill pools that all use the effect prefab.
        Set(gc.GetComponent<csSkillManager>(), "skillPool",
            Array.ConvertAll(new[] { effect, effect, effect }, e => new csSkillManager.Pool { pooledObject = e }));
        Go("WeaponManager", null, typeof(csWeaponManager));
        csLookManager lookManager = Go("LookManager", null, typeof(csLookManager)).GetComponent<csLookManager>();
        lookManager.heroLooks = looks;
        // The misc icon is a UITexture child of the LookManager object.
        lookManager.miscIcon = Go("miscIcon", lookManager.gameObject, typeof(UITexture));
        Go("BookManager", null, typeof(csBookManager));
        Go("RebirthManager", null, typeof(csRebirthManager));
        Go("Fallback", null, typeof(csFallback));
        Go("GoldenChest", null, typeof(csGoldenChest));
        Go("GuardianshipOfGK", null, typeof(csGuardianshipOfGK));
        Go("DailyReward", null, typeof(csDailyReward));
        GameObject xmas = Go("XmasReward", null, typeof(csXmasReward));
        GameObject xmasChest = Go("XmasChest", xmas, typeof(UISprite));
        Go("XmasHolder", xmasChest);
        Go("Btn", xmasChest);
        xmasChest.SetActive(false);
        // The chest sprite is wired explicitly, so Fill leaves greatChestSpr alone.
        xmas.GetComponent<csXmasReward>().greatChestSpr = xmasChest.GetComponent<UISprite>();
        // Thirteen breath pools, all using the effect prefab.
        var breaths = new csDragonDungeon.Pool[13];
        for (int i = 0; i < breaths.Length; i++) breaths[i] = new csDragonDungeon.Pool { pooledObject = effect };
        Set(Go("DragonDungeon", null, typeof(csDragonDungeon)).GetComponent<csDragonDungeon>(), "breathPools", breaths);
        csAchievement achievement = Go("Achievement", null, typeof(csAchievement)).GetComponent<csAchievement>();
        csTutorial tutorial = Go("Tutorial", null, typeof(csTutorial)).GetComponent<csTutorial>();
        // The three objects fill TutorialBtn's parameters in order: help window, right tutorial
        // panel, battle UI.
        Button("BattleHelpBtn", ui, tutorial, "TutorialBtn", help, rightTutorial, battleUI);
        csCoupon coupon = Go("Coupon", null, typeof(csCoupon)).GetComponent<csCoupon>();
        coupon.mInput = Go("CouponInput", coupon.gameObject, typeof(UIInput)).GetComponent<UIInput>();
        // The coupon input's label is a child of the input object.
        coupon.mInput.label = Go("Label", coupon.mInput.gameObject, typeof(UILabel)).GetComponent<UILabel>();
        Go("Social", null, typeof(csSocial), typeof(csTwitter), typeof(csInstagram));
        Go("Link", null, typeof(csLink));
        Go("Ads", null, typeof(csUnityADManager), typeof(csVungleManager), typeof(csAdmobManager));
        Go("Pay", null, typeof(csPay));
        // Two generated clips, bgm0 and bgm1.
        Set(Go("Music", null, typeof(csMusic)).GetComponent<csMusic>(), "bgms", Clips("bgm", 2));
        GameObject angel = Go("Angel", null, typeof(csAngel));
        Go("Sprite", angel, typeof(UISprite));
        Go("Hammer", null, typeof(csHammerNAnvil));

        // Runs after all explicit wiring, so only fields that are still empty get objects. Make
        // always passes a parent, so Fill adds nothing to roots during the loop.
        foreach (GameObject root in roots.ToArray()) Fill(root);
        roots.Clear();
        // The quest buttons exist only after Fill, which makes 17 of them from the sizes table.
        for (int i = 0; i < achievement.questBtns.Length; i++)
        {
            achievement.questBtns[i].gameObject.name = i.ToString(); // QuestBtn reads the quest's index from its button's name
            // Gives each quest button object a UIButton.
            achievement.questBtns[i].gameObject.AddComponent<UIButton>();
        }
    }

    // Bestiary pages, named as their scripts parse them: bosses "0".."50"; weapons "<look>-<plus>" under their type
    // "0".."7" (every plus a look's star allows); mercenaries "<look>" under their class "1".."7".
    static void Bestiary(GameObject ui)
    {
        GameObject box = Go("BestiaryBox", ui);
        GameObject bosses = Go("Bosses", box);
        // One page per boss, named "0" to totalBoss - 1, each with Text, tk2dspr and
        // csBestiaryBoss.
        for (int i = 0; i < csData.totalBoss; i++)
        {
            GameObject page = Go(i.ToString(), bosses);
            Go("Text", page, typeof(UILabel));
            Go("tk2dspr", page, typeof(tk2dSprite));
            page.AddComponent<csBestiaryBoss>();
        }
        GameObject weapons = Go("Weapons", box);
        for (int t = 0; t < (int)WEAPON_TYPE.END; t++)
        {
            GameObject typeRoot = Go(t.ToString(), weapons);
            // Looks 0 and 1 allow plus 0 to 1, so those pages are "0-0", "0-1", "1-0" and "1-1".
            // Look 5 allows plus 0 to 3.
            for (int look = 0; look < (int)csWeaponMaker.HERO.MAX_FORGE; look++)
                for (int plus = 0; plus <= Star(look); plus++)
                {
                    GameObject page = Go(look + "-" + plus, typeRoot);
                    Go("Icon", page, typeof(UISprite));
                    Go("Text", page, typeof(UILabel));
                    Go("StarBestiaryLabel", page, typeof(UILabel));
                    page.AddComponent<csBestiaryWeaponPage>();
                }
        }
        GameObject mercs = Go("Mercenaries", box);
        // Starts at 1 because class 0 is the hero, who has no bestiary page.
        for (int c = 1; c < (int)CLASS_TYPE.END; c++)
        {
            GameObject classRoot = Go(c.ToString(), mercs);
            for (int look = 0; look < csData.numberOfMerc; look++)
            {
                GameObject page = Go(look.ToString(), classRoot);
                Go("Icon", page, typeof(UISprite));
                Go("Text", page, typeof(UILabel));
                page.AddComponent<csBestiaryMercenary>();
            }
        }
    }

    // csData.GetWeaponStar's table: the highest plus a forged look can roll.
    static int Star(int look) => look < 2 ? 1 : look < 4 ? 2 : look < 7 ? 3 : look < 10 ? 4 : 5;

    // The save-restore prompt csGooglePlay slides in (above the screen until then).
    static void GoogleSaveBox(GameObject parent)
    {
        // Kept 1000 units up until csGooglePlay moves it.
        GameObject box = Go("GoogleSave", parent);
        box.transform.localPosition = Vector3.up * 1000f;
        Go("GoogleSaveYesBtn", box);
        Label("GoogleSaveLabel", box, "");
    }

    static GameObject RightWindow(GameObject parent, string name)
    {
        GameObject window = Go(name, parent);
        // Three cover sprites, Cover0 to Cover2.
        for (int i = 0; i < 3; i++) Go("Cover" + i, window, typeof(UISprite));
        return window;
    }

    // A button whose onClick calls method on target with the given objects (as set in the scene file's inspector).
    static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method, params UnityEngine.Object[] args)
    {
        UIButton button = Go(name, parent, typeof(UIButton)).GetComponent<UIButton>();
        // The delegate names the method by string on target, and each argument fills the parameter
        // slot at the same position.
        var call = new EventDelegate(target, method);
        for (int i = 0; i < args.Length; i++) call.parameters[i].obj = args[i];
        // The call is appended to the button's onClick list, so a click runs it.
        button.onClick.Add(call);
        return button.gameObject;
    }

    // --- prefabs ---
    static void Prefabs()
    {
        GameObject projectile = Go("projectile", null, typeof(tk2dSprite), typeof(csProjectile));
        // Inactive, and registered under "projectile", which Game loads back through Resources.
        projectile.SetActive(false);
        Resources.RegisterPrefab("projectile", projectile);
        // The Snow and boss particle prefabs are empty GameObjects with no components.
        Resources.RegisterPrefab("Particle/Snow", Go("Snow", null));
        foreach (string name in new[] { "flame", "electricityBolt", "smoke", "fountain", "flash", "tornado", "ray", "muzzle", "acid" })
            Resources.RegisterPrefab("Particle/boss_" + name, Go("boss_" + name, null));
        for (int t = 0; t < (int)WEAPON_TYPE.END; t++)
            for (int look = 0; look < (int)csWeaponMaker.HERO.MAX_FORGE; look++)
            {
                // One weapon prefab per type and look: type t with look 3 becomes "Weapon/" plus
                // t's lowercased enum name plus "3".
                string name = ((WEAPON_TYPE)t).ToString().ToLower() + look;
                Resources.RegisterPrefab("Weapon/" + name, Go(name, null, typeof(tk2dSprite)));
            }

        // The boss and dragon get the "Boss" tag, which makes Unit nest their sprite one Body
        // deeper.
        enemy = Unit("enemy", "Untagged", typeof(csEnemy));
        boss = Unit("boss", "Boss", typeof(csEnemy), typeof(csBoss), typeof(Animator));
        dragon = Unit("dragon", "Boss", typeof(csEnemy), typeof(csDragon));
        // Map pieces: 0 ground, 1 light, 2-3 decorations, 4 dungeon ground, 5 dungeon light; each hides itself once passed.
        maps = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Maps 0 and 4 are grounds with csBackground, prefixed "ground" and "dungeon". The
            // others get csCameraDisabler.
            bool ground = i == 0 || i == 4;
            maps[i] = Prefab("map" + i, typeof(tk2dSprite), ground ? typeof(csBackground) : typeof(csCameraDisabler));
            if (ground) maps[i].GetComponent<csBackground>().prefix = i == 0 ? "ground" : "dungeon";
        }
        // Items on the road: 0 chest, 1-5 the golden knight's parts, 6 dungeon chest.
        items = new GameObject[7];
        // Items 1 to 5 map to golden_0 to golden_4, so item 3 is golden_2. Items 0 and 6 are
        // chests that have only a sprite.
        for (int i = 0; i < 7; i++)
            items[i] = i == 0 || i == 6 ? Prefab("chest" + i, typeof(tk2dSprite)) : Prefab("golden_" + (i - 1), typeof(tk2dSprite), typeof(csGoldenKnightPart));
        particle = Prefab("particle", typeof(ParticleSystem), typeof(csForceShurikenDestruct));
        effect = Prefab("effect", typeof(ParticleSystem), typeof(csAutoDestructShuriken));
        bossProjectile = Prefab("bossProjectile", typeof(tk2dSprite));
        sprite = Prefab("sprite", typeof(tk2dSprite));
        coin = Prefab("coin", typeof(UISprite), typeof(csCoin));
        hud = Prefab("hud", typeof(UILabel), typeof(csHUD));
        sample = Prefab("sample", typeof(tk2dSprite));
        // The two cell templates are filled here right away, because Game clears these roots
        // before its own Fill pass.
        GameObject weaponCell = Go("weaponCell", null, typeof(UIButton), typeof(csItemTemplate));
        GameObject lookCell = Go("lookCell", null, typeof(UIButton), typeof(csLookTemplate));
        Fill(weaponCell);
        Fill(lookCell);
        templates = new[] { weaponCell, lookCell };
        // Registered as "Pool/weaponCell" and "Pool/lookCell".
        foreach (GameObject cell in templates) Resources.RegisterPrefab("Pool/" + cell.name, cell);
    }

    // A unit on the road: stats, the script, a "Body" holding the sprite (bosses nest a second "Body") and an HP bar.
    static GameObject Unit(string name, string tag, params Type[] scripts)
    {
        GameObject unit = Go(name, null, typeof(csStat));
        // The tag is set before anything is parented, because the Boss check below reads it back.
        unit.tag = tag;
        foreach (Type t in scripts) unit.AddComponent(t);
        GameObject body = Go("Body", unit);
        // For bosses the sprite sits at Body/Body instead of Body.
        if (tag == "Boss") body = Go("Body", body);
        body.AddComponent<tk2dSprite>();
        Go("HP", unit, typeof(tk2dClippedSprite));
        // Each unit is registered as "Pool/" plus its name, for example "Pool/boss".
        Resources.RegisterPrefab("Pool/" + name, unit);
        return unit;
    }

    static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = Go(name, null, components);
        // Also under "Pool/" plus its name, like the units.
        Resources.RegisterPrefab("Pool/" + name, go);
        return go;
    }

    static csObjectPool.Pool[] Pools(GameObject prefab, int n)
    {
        var pools = new csObjectPool.Pool[n];
        // Every entry points at the same prefab.
        for (int i = 0; i < n; i++) pools[i] = new csObjectPool.Pool { pooledObject = prefab };
        return pools;
    }

    static AudioClip[] Clips(string name, int n)
    {
        var clips = new AudioClip[n];
        // Each clip is 4410 mono samples at 44100 Hz, which is 0.1 seconds, and is not streamed.
        for (int i = 0; i < n; i++) clips[i] = AudioClip.Create(name + i, 4410, 1, 44100, false);
        return clips;
    }

    // --- helpers ---
    static GameObject Go(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        // Passing false keeps the new object's local position and rotation unchanged relative to
        // the parent. Parentless objects are recorded in roots for Fill.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        else roots.Add(go);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static UILabel Label(string name, GameObject parent, string text)
    {
        UILabel label = Go(name, parent, typeof(UILabel)).GetComponent<UILabel>();
        // Sets the label's text right after it is created.
        label.text = text;
        return label;
    }

    /// <summary>
    /// Only the runtime type's own fields and inherited non-private ones are found. A wrong name
    /// returns null from GetField, and SetValue then throws.
    /// </summary>
    static void Set(object target, string field, object value) => target.GetType().GetField(field, Fields).SetValue(target, value);

    // Array fields the scripts index, and their sizes (the scene file's array lengths).
    static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
    {
        ["csGameController.payLbls"] = 6, ["csGameController.saleLbls"] = 5, ["csGameController.afterLbls"] = 5,
        ["csGameController.cancels"] = 5, ["csGameController.belongs"] = 12,
        ["csAchievement.limitLbl"] = 17, ["csAchievement.frontBars"] = 17, ["csAchievement.questBtns"] = 17,
        ["csBookManager.titleLbls"] = 6, ["csBookManager.textLbls"] = 6, ["csBookManager.priceLbls"] = 6,
        ["csBookManager.btnLocks"] = 6, ["csBookManager.btns"] = 6,
        ["csLookManager.miscQuantLbls"] = 28, ["csLookManager.heroSprs"] = 8,
        ["csWeaponManager.weaponEquipSprs"] = 8, ["csWeaponManager.equipLblTfs"] = 8, ["csWeaponManager.categoryTfs"] = 8,
        ["csWeaponManager.forgeStars"] = 5, ["csMusic.sources"] = 2, ["csNPCManager.angelLbls"] = 0,
    };

    /// <summary>
    /// Adds entries that share a pattern: seven NPC label arrays of 5, such as
    /// "csNPCManager.ninjaLbls", and twelve rebirth label arrays of 3.
    /// </summary>
    static Scenes()
    {
        foreach (string f in new[] { "ninja", "ranger", "soldier", "dknight", "warrior", "samurai", "magician" })
            sizes["csNPCManager." + f + "Lbls"] = 5;
        foreach (string f in new[] { "weaponMaster", "slashMaster", "skillMaster", "luckyStrike", "goldCollector", "mercMaster",
            "heroCost", "skillCost", "potionMaster", "mercCost", "monsterHp", "bossHp" })
            sizes["csRebirthManager." + f + "Lbls"] = 3;
    }

    // Shown by the code when their time comes; hidden in the scene file.
    static readonly HashSet<string> hidden = new HashSet<string>
    {
        "csGameController.infoLbl", "csGameController.awardLbl", "csGameController.rateBtn", "csGameController.screenLoader",
        "csGameController.cancels", "csAngel.glow", "csAngel.video", "csDailyReward.chest", "csDailyReward.greatChestSpr",
        "csGoldenChest.accChest", "csPlayer.aura", "csAchievement.exclamation", "csWeaponManager.newGo", "csWeaponManager.levelupBtn",
        "csWeaponManager.forgeStars", "csWeaponManager.disposeLbl", "csWeaponManager.highLightTf", "csWeaponManager.equipLblTfs",
        "csWeaponManager.categoryTfs", "csLookManager.newGo", "csLookManager.bbobkiOkBtn", "csLookManager.highLightTf",
        "csLookManager.equipLblTf",
    };

    // What a scene file holds for fields nothing above wired: each empty public or [SerializeField] field of the game's
    // scripts in the tree that holds a GameObject, an engine/UI component or an array of them gets child objects named
    // after the field (hidden where the code shows them itself).
    static void Fill(GameObject root)
    {
        // true includes components on inactive objects, so hidden panels are filled too.
        foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
        {
            // Climbs from the script's type through base types for as long as they belong to the
            // game's assembly, stopping at the engine's MonoBehaviour. DeclaredOnly below keeps
            // inherited fields from being visited twice.
            for (Type t = mb.GetType(); t.Assembly == game; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                {
                    // Only fields an inspector would serialize: public or [SerializeField], and
                    // not [HideInInspector].
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector))) continue;
                    Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                    // Keeps GameObject fields and fields of component types from outside the
                    // game's assembly; references to the game's own scripts are skipped.
                    if (type != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(type) || type.Assembly == game)) continue;
                    object value = f.GetValue(mb);
                    // A destroyed UnityEngine.Object compares equal to null through Unity's
                    // operator, so it counts as empty and is replaced.
                    if (value != null && !(value is UnityEngine.Object o && o == null)) continue;
                    // Keyed by the declaring class, not the runtime class, as in
                    // "csAchievement.questBtns".
                    string key = t.Name + "." + f.Name;
                    if (!f.FieldType.IsArray) f.SetValue(mb, Make(type, mb.gameObject, f.Name, hidden.Contains(key)));
                    else
                    {
                        // Every array field needs a size entry, otherwise scene building stops
                        // with this exception naming the key.
                        if (!sizes.TryGetValue(key, out int n)) throw new InvalidOperationException("no array size for " + key);
                        Array array = Array.CreateInstance(type, n);
                        // Elements are children named after the field plus an index, for example
                        // questBtns0 to questBtns16. A hidden key hides every element.
                        for (int i = 0; i < n; i++) array.SetValue(Make(type, mb.gameObject, f.Name + i, hidden.Contains(key)), i);
                        f.SetValue(mb, array);
                    }
                }
        }
    }

    static object Make(Type type, GameObject parent, string name, bool hide)
    {
        GameObject go = Go(name, parent);
        // A GameObject field gets the new object itself, a Transform field gets its existing
        // transform, and any other type is added as a component.
        object made = type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : (object)go.AddComponent(type);
        // Deactivated only after the component is added.
        if (hide) go.SetActive(false);
        return made;
    }
}
