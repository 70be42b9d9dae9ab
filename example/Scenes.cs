// The editor's part, written in code: the scenes and prefabs that the scripts expect, with the
// objects and Inspector fields that they read (../shared/scenes.md).
using System;
using allazo;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Program calls Engine.Load(0) straight after this, and Engine.Load looks the builder up by
    /// index, so all three indexes must be registered first. Indexes 1 and 2 are reached later
    /// through SceneManager.LoadScene, which only sets Engine.pendingLoad for the end of the frame.
    /// </summary>
    public static void Register()
    {
        Register(0, BuildMenu);
        Register(1, BuildStory);
        Register(2, BuildLevel);
    }

    /// <summary>
    /// When Engine.Load runs the wrapped builder, it has already removed the old scene's objects
    /// and cleared its coroutines and timers. The "scene N" line is therefore printed before any
    /// new object exists.
    /// </summary>
    static void Register(int buildIndex, Action build) =>
        Engine.RegisterScene(buildIndex, () => { Console.WriteLine("scene " + buildIndex); build(); });

    /// <summary>
    /// The position is relative to the parent: only the parent's world position is added, and its
    /// rotation and scale are not applied. For example, BulletSpawn at (0, 1, 1.5) under Mom at (0,
    /// 0, -3) lands at world (0, 1, -1.5).
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, string tag = null, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            position += parent.transform.position;
        }
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// The set callback fills Inspector-style fields on the fresh component. The component is
    /// returned, so calls can be nested, as in Add&lt;Camera&gt;(...).gameObject.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// Makes one unparented object per position, all sharing the same name, at those world
    /// positions.
    /// </summary>
    static GameObject[] Points(string name, params Vector3[] positions) =>
        Array.ConvertAll(positions, p => Make(name, p));

    static void BuildMenu()
    {
        GameObject credits = Make("CreditsPanel");
        // Engine's frame loop and Program's button clicks only reach active objects, so the
        // credits panel gets no Awake, Start or messages until it is switched on.
        credits.SetActive(false);
        Add<Menu_Script>(Make("Menu")).Panels = new[] { Make("MainPanel"), credits };
    }

    static void BuildStory()
    {
        GameObject story = Make("Story");
        Add<Story_Script>(story, s =>
        {
            s.Panels = new GameObject[8];
            for (int i = 0; i < 8; i++) s.Panels[i] = Make("Panel" + i);
            // Each field gets its own AudioSource on the Story object, so each keeps a separate
            // isPlaying flag.
            s.SExp = story.AddComponent<AudioSource>();
            s.STg = story.AddComponent<AudioSource>();
        });
    }

    static void BuildLevel()
    {
        // Prefabs.
        GameObject brokenWall = Engine.MakePrefab(Make("BrokenWall"));
        // Engine.MakePrefab takes a whole tree out of Engine.objects. Prefab objects therefore
        // never get Awake, Update or trigger messages and serve only as originals to copy.
        GameObject explosion = Make("Explosion");
        Add<destroyMe>(explosion).deathtimer = 2;
        // The particle system in this entry sits on the explosion itself. When the prefab is
        // instantiated, Engine.CopyFields points such references at the clone's own component.
        Add<particleColorChanger>(explosion).colorChangeList = new[]
        {
            new particleColorChanger.colorChange { Name = "Fire", colored_ParticleSystem = new[] { Add<ParticleSystem>(explosion) }, customer_Gradient = new Gradient() }
        };
        Engine.MakePrefab(explosion);
        GameObject flare = Engine.MakePrefab(Make("Flare"));
        Add<destroyMe>(flare).deathtimer = 1;
        GameObject scrap = Pickable("Scrap", allazo.PickableItemTypes.scraps);
        GameObject fruit = Pickable("Fruit", allazo.PickableItemTypes.food);

        GameObject bullet = Make("Bullet", tag: "Bullet");
        Add<Rigidbody>(bullet);
        // Engine.Triggers reports contact when the centres are closer than the sum of the radii.
        // Against Mom's radius 1 that is under 1.2. A bullet at BulletSpawn sits sqrt(1 + 2.25) ≈
        // 1.80 from Mom's centre, so it does not touch her on appearing.
        Add<SphereCollider>(bullet).radius = 0.2f;
        Add<MeshRenderer>(bullet);
        Add<TrailRenderer>(bullet);
        // The explosion is outside the bullet's tree, so Engine.Remap leaves this reference on
        // clones pointing at the explosion prefab itself.
        Add<Bullet>(bullet, b => { b.ExplosionObj = explosion; b.SBullHit = bullet.AddComponent<AudioSource>(); });
        Engine.MakePrefab(bullet);

        GameObject segment = Make("WallSegment", tag: "Wall Segment");
        Add<WallSegment>(segment, s => { s.brokenWall = brokenWall; s.WallReCost = 10; });
        Add<MeshRenderer>(segment);
        Add<BoxCollider>(segment);
        Add<NavMeshObstacle>(segment);
        // The reach within which the mother can rebuild the segment once its BoxCollider is off.
        Add<SphereCollider>(segment).radius = 1.5f;
        Engine.MakePrefab(segment);

        // The Grunt root carries no scripts; its body child carries the tag and behaviours.
        // Engine.Triggers skips pairs with the same root, so the hitbox never triggers against its
        // own body.
        GameObject grunt = Make("Grunt");
        GameObject body = Make("GruntBody", tag: "Enemies", parent: grunt);
        GameObject hitbox = Make("DamageColliders", tag: "Damage Colliders", parent: body);
        // The hitbox starts inactive and so takes part in no trigger checks until something
        // activates it.
        hitbox.SetActive(false);
        Add<DamageCollider>(hitbox);
        Add<SphereCollider>(hitbox).radius = 1.5f;
        Add<GruntMovement_Script>(body, g =>
        {
            g.agent = Add<NavMeshAgent>(body, a => a.speed = 3);
            g.ScrapObj = scrap;
            g.ExpObj = explosion;
            g.AttackDist = 1.5f;
        });
        Add<Health>(body);
        Add<SphereCollider>(body);
        Animator gruntAnim = Add<Animator>(body);
        gruntAnim.AddState("Walking", 1, new StateMachineBehaviour[0]);
        gruntAnim.AddState("Idle", 1, new StateMachineBehaviour[0]);
        // With a clip length of 1, Animator.Tick sends each event again every time the state time
        // passes the next whole clip. OpenDamageColliders therefore goes to the body's components
        // at 0.3 s, 1.3 s, 2.3 s and so on, for as long as Headbutt stays current.
        gruntAnim.AddState("Headbutt", 1, new StateMachineBehaviour[0], (0.3f, "OpenDamageColliders"), (0.6f, "CloseDamageColliders"));
        Add<GruntAnimatorController>(body).damageColliders = hitbox;
        Engine.MakePrefab(grunt);

        GameObject tank = Make("Tank", tag: "Enemies");
        Add<Tank_Script>(tank, t =>
        {
            t.agent = Add<NavMeshAgent>(tank, a => a.speed = 2);
            t.ExpObj = explosion;
            t.ScrapObj = scrap;
            t.AttackDist = 2;
        });
        // The chained assignment sets both maximum and current health to 30.
        Add<Health>(tank, h => h.maxHealth = h.currentHealth = 30);
        Add<SphereCollider>(tank);
        Add<Animator>(tank);
        // Unlike the grunt's hitbox, the fists start active. They share the tank's root, so they
        // never trigger against the tank itself.
        GameObject fists = Make("Fists", tag: "Damage Colliders", parent: tank);
        Add<DamageCollider>(fists);
        Add<SphereCollider>(fists).radius = 1.5f;
        Engine.MakePrefab(tank);

        // The scene.
        Add<CameraManager>(Add<Camera>(Make("Main Camera", new Vector3(0, 15, -13), "MainCamera")).gameObject).offset = new Vector3(0, 15, -10);
        Make("Car", tag: "Center");
        GameObject manager = Make("GameManager");
        Add<GameManager>(manager);
        Add<PickableItemsManager>(manager, p =>
        {
            // Program's "show" prints the text of each of these objects.
            p.Foodtxt = Add<TextMeshProUGUI>(Make("Foodtxt"));
            p.Scraptxt = Add<TextMeshProUGUI>(Make("Scraptxt"));
            p.Bullettxt = Add<TextMeshProUGUI>(Make("Bullettxt"));
        });
        // Starts inactive. The same panel is handed to PlayerController, AnimatorController and
        // Kid_Script.
        GameObject loosePanel = Make("LoosePanel");
        loosePanel.SetActive(false);
        // fillAmount starts at 1; Program's "show" prints it with two decimals.
        Image hungerBar = Add<Image>(Make("HungerBar"));
        GameObject[] faces = { Make("Content"), Make("Unrest"), Make("Starving") };
        GameObject dangerImg = Make("DangerImg");

        GameObject mom = Make("Mom", new Vector3(0, 0, -3), "Mom");
        GameObject model = Make("Model", parent: mom);
        GameObject gun = Make("Gun", parent: model);
        GameObject bulletSpawn = Make("BulletSpawn", new Vector3(0, 1, 1.5f), parent: mom);
        GameObject babyPos = Make("BBPos", new Vector3(0, 1, 0.5f), parent: mom);
        Add<Rigidbody>(mom);
        Add<SphereCollider>(mom).radius = 1;
        Add<Health>(mom);
        Add<PlayerController>(mom, p => { p.LoosePanel = loosePanel; p.moveSpeed = 5; p.runSpeed = 8; p.armedWalkSpeed = 3; });
        Add<Player>(mom);
        Add<GunController>(mom, g =>
        {
            g.bulletSpawn = bulletSpawn.transform;
            g.bulletPrefab = bullet;
            g.FlareExp = flare;
            g.SGunshot = mom.AddComponent<AudioSource>();
        });
        // The Animator sits on Model, not on Mom, so animation events such as "Die" reach the
        // components on Model.
        Animator momAnim = Add<Animator>(model);
        // Animator.GetBool gives false for a name never set, so canMove is set true here before
        // any script reads it.
        momAnim.SetBool(StaticVariables.canMove, true);
        // With a clip length of 2 and the event at 1 s, "Die" is sent once per two seconds spent
        // in flyDeath. The state's two behaviours get OnStateEnter, OnStateUpdate and OnStateExit
        // from Play and Tick.
        momAnim.AddState(StaticVariables.flyDeath, 2,
            new StateMachineBehaviour[] { new GunDespawner(), new KeepBool { boolName = StaticVariables.canMove, status = false } }, (1f, "Die"));
        Add<AnimatorController>(model, a => { a.gun = gun; a.LoosePanel = loosePanel; });

        // The Kids parent is made inline at the origin, so the kid keeps its world position of (3,
        // 0, -3).
        GameObject kid = Make("Kid", new Vector3(3, 0, -3), "Kid", Make("Kids"));
        Add<Kid_Script>(kid, k =>
        {
            k.agent = Add<NavMeshAgent>(kid, a => a.speed = 1);
            k.BBPos = babyPos;
            k.LoosePanel = loosePanel;
            k.HungerBar = hungerBar;
            k.BFaces = faces;
            k.DangerImg = dangerImg;
            k.MaxHungerCnt = 100;
            k.HungerDropInterval = 1;
            k.St_WaitTime = 1;
            k.En_WaitTime = 3;
            k.DangTimerInterval = 5;
            k.CribTimerInterval = 5;
            k.DistSwitch = 1;
            k.ContentPts = Points("ContentPt", new Vector3(4, 0, 4), new Vector3(-4, 0, 4), new Vector3(4, 0, -4), new Vector3(-4, 0, -4));
            k.UnrestPts = Points("UnrestPt", new Vector3(7, 0, 0), new Vector3(-7, 0, 0), new Vector3(0, 0, 7), new Vector3(0, 0, -7));
            k.StarvePts = Points("StarvePt", new Vector3(2, 0, 2), new Vector3(-2, 0, 2), new Vector3(2, 0, -2), new Vector3(-2, 0, -2));
        });
        Add<Animator>(kid);
        Add<SphereCollider>(kid).radius = 0.5f;

        GameObject crib = Make("Crib", new Vector3(-6, 0, -3));
        Add<Crib>(crib);
        // Wide enough that the mother can use the crib while the baby laid in it is out of her reach.
        Add<SphereCollider>(crib).radius = 2;

        GameObject wall = Make("Wall", new Vector3(-4, 0, 12));
        wall.transform.rotation = Quaternion.Euler(0, 90, 0);
        wall.transform.localScale = new Vector3(2, 2, 2);
        Add<DestructableWall>(wall, w =>
        {
            w.wallLenght = 5;
            w.wallSpacing = 2;
            w.doorIndex = 2;
            w.fullWallSegmentPrefab = segment;
            w.brokenWallSegmentPrefabs = new[] { brokenWall };
        });

        GameObject obstacle = Make("Obstacle", new Vector3(6, 0, -6), "Obstacle");
        Add<Obstacle_Script>(obstacle);
        Add<Health>(obstacle, h => h.maxHealth = h.currentHealth = 3);
        Add<BoxCollider>(obstacle);

        // The WaveData is built in code, and both waves refer to the grunt and tank prefabs made
        // above.
        WaveData waves = ScriptableObject.CreateInstance<WaveData>();
        waves.waves = new[]
        {
            new Wave { waveNumber = 1, secondsUntilNextWave = 3, enemies = new[]
            {
                new Enemy { enemyPrefab = grunt, position = new Vector3(-10, 0, 25) },
                new Enemy { enemyPrefab = grunt, position = new Vector3(10, 0, 25) },
            } },
            new Wave { waveNumber = 2, secondsUntilNextWave = 20, enemies = new[] { new Enemy { enemyPrefab = tank, position = new Vector3(0, 0, 30) } } },
        };
        Add<WaveSpawner>(Make("Waves")).waveSystem = waves;

        Add<AshWaveSpawn_Script>(Make("Spawner"), s =>
        {
            s.SpPts = Points("SpawnPt", new Vector3(-20, 0, 30), new Vector3(20, 0, 30));
            s.GruntIntra = 40;
            s.TankIntra = 80;
            s.grunt = grunt;
            s.tank = tank;
        });
        Add<Garden_Script>(Make("Garden"), g =>
        {
            g.SpawnPts = Points("GardenPt", new Vector3(2, 0, -6), new Vector3(-2, 0, -6));
            g.FruitObj = fruit;
            g.Strt_Intraval = 5;
            g.End_Intraval = 10;
        });
    }

    /// <summary>
    /// Builds a pickable item at the origin, takes it out of the scene with MakePrefab and returns
    /// its root.
    /// </summary>
    static GameObject Pickable(string name, allazo.PickableItemTypes type)
    {
        GameObject go = Make(name);
        Add<PickableItem>(go).type = type;
        Add<SphereCollider>(go).radius = 0.5f;
        return Engine.MakePrefab(go);
    }
}
