/*
 * Loads the example's scenes through Game and checks each game job by driving frames: keys held
 * for a number of frames, a mouse point set on Engine.mouse, and button clicks sent as messages.
 * Time runs at 50 frames a second, as Game.Wait converts it, so a pair such as Wait(4.9f) then
 * Wait(0.2f) pins a timed event to the 0.2 s between them. Objects are looked up by name.
 * Destroyed ones are detected through UnityEngine.Object's conversion to bool, which turns false
 * once an object is destroyed.
 */
using System.Linq;
using allazo;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static Game;

// One test a job of the game, through the scenes that the example builds.
public class JobTests
{
    /// <summary>
    /// Returns the prefab of the first enemy in the given wave of the scene's WaveSpawner. The
    /// tests use wave 0 for grunts and wave 1 for tanks.
    /// </summary>
    static GameObject Prefab(int wave) => Get<WaveSpawner>("Waves").waveSystem.waves[wave].enemies[0].enemyPrefab;

    /// <summary>
    /// Switches scene objects off so that they stay out of a test's way. A name that is missing
    /// makes Find return null, so the call throws.
    /// </summary>
    static void Quiet(params string[] names)
    {
        foreach (string name in names) Find(name).SetActive(false);
    }

    [Fact]
    public void Menu()
    {
        Load(0);
        Click("CreditsBtn");
        Assert.False(Find("MainPanel").activeSelf);
        Assert.True(Find("CreditsPanel").activeSelf);
        Click("BackBtn");
        Assert.True(Find("MainPanel").activeSelf);
        Assert.False(Find("CreditsPanel").activeSelf);
        Click("QuitBtn");
        Assert.True(Engine.quit);
        Click("PlayBtn");
        Assert.NotNull(Find("Story"));
    }

    [Fact]
    public void Story()
    {
        Load(1);
        var story = Get<Story_Script>("Story");
        // Nine clicks walk through the story. After click n only Panel n shows, capped at Panel7,
        // so clicks 7 and 8 both leave Panel7. SExp plays from the third click on and STg from the
        // sixth, and click 9 must open the level with the mother.
        for (int panel = 1; panel <= 9; panel++)
        {
            Run(1, KeyCode.Mouse0);
            Run(1);
            if (panel == 9) break;
            Assert.Equal(new[] { "Panel" + System.Math.Min(panel, 7) }, Engine.objects.Where(o => o.name.StartsWith("Panel") && o.activeSelf).Select(o => o.name));
            Assert.Equal(panel >= 3, story.SExp.isPlaying);
            Assert.Equal(panel >= 6, story.STg.isPlaying);
        }
        Assert.NotNull(Find("Mom"));
    }

    [Fact]
    public void Moving()
    {
        Load(2);
        GameObject mom = Find("Mom"), camera = Find("Main Camera");
        // The last assertion expects screen point (5, -3) to turn the mother toward ground point
        // (5, 0, -3).
        Engine.mouse = new Vector3(5, -3, 0);
        // Fifty frames with W held is one second. In that time the mother must end near z = -1 (to
        // one decimal), stay at y = 0, and have the camera 10 units behind her in z (to whole
        // units).
        Run(50, KeyCode.W);
        Assert.Equal(-1, mom.transform.position.z, 1);
        Assert.Equal(0, mom.transform.position.y, 3);
        Assert.Equal(mom.transform.position.z - 10, camera.transform.position.z, 0);
        Assert.True(Vector3.Dot(mom.transform.forward, (new Vector3(5, 0, -3) - mom.transform.position).normalized) > 0.99f);
    }

    [Fact]
    public void Arming()
    {
        Load(2);
        Animator anim = Get<Animator>("Model");
        // G toggles arming. One press arms both the model and the controller, and a second press
        // after a frame with nothing held disarms. Once the kid is held, a press of G leaves the
        // gun down.
        Run(1, KeyCode.G);
        Assert.True(anim.GetBool("armed") && Get<PlayerController>("Mom").armed);
        Run(1);
        Run(1, KeyCode.G);
        Assert.False(anim.GetBool("armed"));
        RightClickBeside(Find("Kid"), new Vector3(1, 0, 0));
        Assert.True(anim.GetBool("holdBaby"));
        Run(1, KeyCode.G);
        Assert.False(anim.GetBool("armed"));
    }

    [Fact]
    public void Shooting()
    {
        Load(2);
        Quiet("Waves");
        var gun = Get<GunController>("Mom");
        // The mouse aims toward negative z. Two seconds of holding fire while unarmed must fire
        // nothing.
        Engine.mouse = new Vector3(0, -20, 0);
        Run(100, KeyCode.Mouse0);
        Assert.Equal(0, Count("Bullet(Clone)"));
        Run(1, KeyCode.G);
        Run(100, KeyCode.Mouse0);
        // Armed, 100 frames of fire give 3 or 4 bullets, each taking one round from the 20 the gun
        // starts with. A bullet keeps the spawn point's x and y and has moved toward negative z.
        int fired = Count("Bullet(Clone)");
        Assert.InRange(fired, 3, 4);
        Assert.Equal(20 - fired, gun.ammo);
        Vector3 spawn = Find("BulletSpawn").transform.position, shot = Find("Bullet(Clone)").transform.position;
        Assert.True(shot.x == spawn.x && shot.y == spawn.y && shot.z < spawn.z);
        // Ammo must come back by exactly rechargeAmount within 3 s and be back at 20 after 10 s
        // more. With ammo forced to 0, a second of firing gives no bullet and leaves the count at
        // 0.
        int before = gun.ammo;
        Assert.True(Until(() => gun.ammo != before, 3));
        Assert.Equal(before + gun.rechargeAmount, gun.ammo);
        Wait(10);
        Assert.Equal(20, gun.ammo);
        gun.ammo = 0;
        Run(50, KeyCode.Mouse0);
        Assert.Equal((0, 0), (gun.ammo, Count("Bullet(Clone)")));
    }

    [Fact]
    public void Bullets()
    {
        Load(2);
        Quiet("Waves");
        Engine.mouse = new Vector3(0, -20, 0);
        Run(1, KeyCode.G);
        // The first bullet may take up to 1.5 s to appear. A missed bullet must still be visible
        // after 4.9 s and destroyed by 5.1 s.
        Assert.True(Until(() => Count("Bullet(Clone)") == 1, 1.5f, KeyCode.Mouse0));
        GameObject missed = Find("Bullet(Clone)");
        Wait(4.9f);
        Assert.True(missed && missed.GetComponent<MeshRenderer>().enabled);
        Wait(0.2f);
        Assert.False(missed);

        // A grunt 3 units ahead in +z is fired on with the mouse at (0, 20) until its Health falls
        // below 10. The hitting bullet still exists but is hidden, and an explosion copy sits
        // exactly at its position.
        GameObject grunt = Object.Instantiate(Prefab(0), new Vector3(0, 0, 3), Quaternion.identity);
        var health = grunt.GetComponentInChildren<Health>();
        Engine.mouse = new Vector3(0, 20, 0);
        Assert.True(Until(() => health.currentHealth < 10, 2, KeyCode.Mouse0));
        GameObject hit = Find("Bullet(Clone)");
        Assert.False(hit.GetComponent<MeshRenderer>().enabled);
        Assert.Contains(Engine.objects, o => o.name == "Explosion(Clone)" && o.transform.position.Equals(hit.transform.position));
    }

    [Fact]
    public void Grunts()
    {
        Load(2);
        // With the obstacle, mother and kid off, two GruntBody objects exist 3.1 s in. Over the
        // next second the first one closes in on the origin by 3 units, give or take 0.1.
        Quiet("Obstacle", "Mom", "Kid");
        Wait(3.1f);
        GameObject[] grunts = Engine.objects.Where(o => o.name == "GruntBody").ToArray();
        Assert.Equal(2, grunts.Length);
        float before = grunts[0].transform.position.magnitude;
        Wait(1);
        Assert.InRange(before - grunts[0].transform.position.magnitude, 2.9f, 3.1f);

        // Ten damage must destroy the second grunt within 0.2 s and leave scrap and an explosion
        // behind.
        grunts[1].GetComponent<Health>().doDamage(10, 1);
        Wait(0.2f);
        Assert.False(grunts[1]);
        Assert.True(Count("Scrap(Clone)") > 0 && Count("Explosion(Clone)") > 0);

        // Switching the kid back on makes it the first grunt's target within two frames. The grunt
        // must then destroy the kid within 15 s, which brings up the lose panel.
        GameObject kid = Find("Kid");
        kid.SetActive(true);
        Run(2);
        Assert.Same(kid, grunts[0].GetComponent<GruntMovement_Script>().target);
        Assert.True(Until(() => !kid, 15));
        Assert.True(Find("LoosePanel").activeSelf);
    }

    [Fact]
    public void Tanks()
    {
        Load(2);
        Quiet("Waves");
        // A tank placed at z = 30 must reach state 1 within 5 s with a wall segment as its target,
        // and wreck that segment within 15 s. It must then reach state 2, aimed at the mother or
        // the kid.
        var tank = Object.Instantiate(Prefab(1), new Vector3(0, 0, 30), Quaternion.identity).GetComponent<Tank_Script>();
        Assert.True(Until(() => tank.GState == 1, 5));
        GameObject segment = tank.target;
        Assert.Equal("Wall Segment", segment.tag);
        Assert.True(Until(() => !segment.GetComponent<MeshRenderer>().enabled, 15));
        Assert.True(Until(() => tank.GState == 2 && (tank.target.CompareTag("Mom") || tank.target.CompareTag("Kid")), 5));
        // Thirty damage must destroy the tank within two frames, leaving one scrap and one
        // explosion.
        tank.GetComponent<Health>().doDamage(30, 1);
        Run(2);
        Assert.False(tank);
        Assert.True(Count("Scrap(Clone)") == 1 && Count("Explosion(Clone)") == 1);
    }

    [Fact]
    public void Obstacle()
    {
        Load(2);
        Quiet("Waves", "Kid");
        // A grunt at (9, 0, -4) must pick the obstacle as its target within a second and switch it
        // off within 10 s. It must then be back in state 0 and take the car as its target one
        // frame later.
        var grunt = Object.Instantiate(Prefab(0), new Vector3(9, 0, -4), Quaternion.identity).GetComponentInChildren<GruntMovement_Script>();
        GameObject obstacle = Find("Obstacle");
        Assert.True(Until(() => grunt.target == obstacle, 1));
        Assert.True(Until(() => !obstacle.activeSelf, 10));
        Assert.Equal(0, grunt.GState);
        Run(1);
        Assert.Same(Find("Car"), grunt.target);
    }

    [Fact]
    public void Baby()
    {
        Load(2);
        Quiet("Waves");
        var kid = Get<Kid_Script>("Kid");
        var bar = Get<Image>("HungerBar");
        // 1.02 s is 51 frames, just past one second. By then hunger reads 99 and the bar 0.99, so
        // the bar shows hunger over 100. Hunger 20 turns the bar red with the third face, and 50
        // turns it yellow with the second.
        Wait(1.02f);
        Assert.Equal(99, kid.HungerMeter);
        Assert.Equal(0.99f, bar.fillAmount, 3);
        Assert.Equal(Color.cyan, bar.color);
        kid.HungerMeter = 20;
        Run(1);
        Assert.Equal(Color.red, bar.color);
        Assert.Equal(new[] { false, false, true }, kid.BFaces.Select(f => f.activeSelf));
        kid.HungerMeter = 50;
        Run(1);
        Assert.Equal(Color.yellow, bar.color);
        Assert.True(kid.BFaces[1].activeSelf);

        // Left alone in unrest, the kid must be destroyed once DangTimerInterval runs out, and the
        // lose panel shows.
        Unrest(kid);
        Wait(kid.DangTimerInterval + 0.1f);
        Assert.False(kid);
        Assert.True(kid.LoosePanel.activeSelf);

        // After a fresh load, picking the kid up during unrest keeps it alive past the same
        // interval. Putting it down with the left button and letting unrest start again kills it.
        Load(2);
        Quiet("Waves");
        kid = Get<Kid_Script>("Kid");
        kid.HungerMeter = 50;
        Unrest(kid);
        PickUp(kid);
        Wait(kid.DangTimerInterval + 0.1f);
        Assert.True(kid && !kid.Death);
        kid.HungerMeter = 50;
        Run(1, KeyCode.Mouse0);
        Unrest(kid);
        Wait(kid.DangTimerInterval + 0.1f);
        Assert.False(kid);
    }

    static void Unrest(Kid_Script kid)
    {
        // Waits for state 1 and then the danger phase, then one more frame so the danger image is
        // on. The kid must be within DistSwitch of the unrest point it picked.
        Assert.True(Until(() => kid.KState == 1, 20));
        Assert.True(Until(() => kid.DangActive, 20));
        Run(1);
        Assert.True(kid.DangerImg.activeSelf);
        Assert.True(Vector3.Distance(kid.UnrestPts[kid.RandPt].transform.position, kid.transform.position) <= kid.DistSwitch);
    }

    [Fact]
    public void Carrying()
    {
        Load(2);
        Quiet("Waves");
        var kid = Get<Kid_Script>("Kid");
        // The kid is picked up only once it is idle. It then rides as a child of the mother while
        // the model holds it.
        Assert.True(Until(() => kid.IdleActive, 20));
        PickUp(kid);
        Assert.True(Get<Animator>("Model").GetBool("holdBaby") && kid.Carried);
        Assert.Same(Find("Mom").transform, kid.transform.parent);

        // Two food with hunger at 70 must reach 89 or 90 within three frames and use up both food,
        // about ten hunger per food.
        GameManager.pickableItems.foodCount = 2;
        kid.HungerMeter = 70;
        Run(3);
        Assert.InRange(kid.HungerMeter, 89, 90);
        Assert.Equal(0, GameManager.pickableItems.foodCount);

        // After En_WaitTime, the left button drops the kid back under its original parent. Within
        // another En_WaitTime plus a second it has moved away.
        Wait(kid.En_WaitTime);
        Run(1, KeyCode.Mouse0);
        Assert.False(kid.Carried || Get<Animator>("Model").GetBool("holdBaby"));
        Assert.Same(kid.OGParent, kid.transform.parent);
        Vector3 dropped = kid.transform.position;
        Wait(kid.En_WaitTime + 1);
        Assert.NotEqual(dropped, kid.transform.position);
    }

    static void PickUp(Kid_Script kid) => RightClickBeside(kid.gameObject, new Vector3(1, 0, 0));

    [Fact]
    public void Crib()
    {
        Load(2);
        Quiet("Waves");
        var kid = Get<Kid_Script>("Kid");
        PickUp(kid);
        GameObject crib = Find("Crib");
        // The mouse is set to the crib's x and z, the screen point that Moving shows maps to that
        // ground spot.
        Engine.mouse = new Vector3(crib.transform.position.x, crib.transform.position.z, 0);
        RightClickBeside(crib, new Vector3(2.2f, 0, 0));
        // State 4 puts the kid exactly on the crib. It must stay there until just before
        // CribTimerInterval ends and leave within En_WaitTime plus half a second.
        Assert.Equal(4, kid.KState);
        Assert.False(kid.Carried || Get<Animator>("Model").GetBool("holdBaby"));
        Assert.Same(kid.OGParent, kid.transform.parent);
        Assert.Equal(crib.transform.position, kid.transform.position);
        Wait(kid.CribTimerInterval - 0.1f);
        Assert.Equal(crib.transform.position, kid.transform.position);
        Wait(kid.En_WaitTime + 0.5f);
        Assert.NotEqual(crib.transform.position, kid.transform.position);
    }

    [Fact]
    public void Pickups()
    {
        Load(2);
        Quiet("Waves");
        GameObject fruit = Get<Garden_Script>("Garden").FruitObj, scrap = Prefab(0).GetComponentInChildren<GruntMovement_Script>().ScrapObj;
        // A fruit and two scraps, one turned into bullets, lie in a row along z. Three seconds of
        // walking with W must collect them all and count one food, five scrap and one bullets, so
        // a scrap is worth five.
        Object.Instantiate(fruit, new Vector3(0, 0, -1), Quaternion.identity);
        Object.Instantiate(scrap, new Vector3(0, 0, 0), Quaternion.identity);
        Object.Instantiate(scrap, new Vector3(0, 0, 1), Quaternion.identity).GetComponent<PickableItem>().type = allazo.PickableItemTypes.bullets;
        Run(150, KeyCode.W);
        var items = GameManager.pickableItems;
        Assert.Equal((1, 5, 1), (items.foodCount, items.scrapCount, items.bulletsCount));
        Assert.Equal((" :1", " :5", " :1"), (items.Foodtxt.text, items.Scraptxt.text, items.Bullettxt.text));

        // A fruit left far off at (10, 0, -10) must last 14.9 s and be gone by 15.1 s.
        GameObject lying = Object.Instantiate(fruit, new Vector3(10, 0, -10), Quaternion.identity);
        Wait(14.9f);
        Assert.True(lying);
        Wait(0.2f);
        Assert.False(lying);
    }

    [Fact]
    public void Walls()
    {
        Load(2);
        Quiet("Waves");
        var wall = Get<DestructableWall>("Wall");
        WallSegment[] segments = Enumerable.Range(0, wall.transform.childCount).Select(i => wall.transform.GetChild(i).GetComponent<WallSegment>()).ToArray();
        // The wall's four segments sit at x = -4, -2, 2 and 4. Breaking the third one hides it,
        // switches off its NavMeshObstacle and puts a BrokenWall copy in its place.
        Assert.Equal(new float[] { -4, -2, 2, 4 }, segments.Select(s => (float)System.Math.Round(s.transform.position.x)));
        WallSegment segment = segments[2];
        wall.BreakWall(segment);
        Assert.False(segment.GetComponent<MeshRenderer>().enabled || segment.GetComponent<NavMeshObstacle>().enabled);
        Assert.Equal(segment.transform.position, segment.CurrbrokenWall.transform.position);
        Assert.Equal("BrokenWall(Clone)", segment.CurrbrokenWall.name);

        // The repair is right-clicked from 1.2 units in front. With 9 scrap nothing happens; with
        // 12 the segment is back and 2 remain, so a repair costs 10.
        GameManager.pickableItems.scrapCount = 9;
        RightClickBeside(segment.gameObject, new Vector3(0, 0, -1.2f));
        Assert.False(segment.GetComponent<MeshRenderer>().enabled);
        GameManager.pickableItems.scrapCount = 12;
        RightClickBeside(segment.gameObject, new Vector3(0, 0, -1.2f));
        Assert.True(segment.GetComponent<MeshRenderer>().enabled && segment.GetComponent<NavMeshObstacle>().enabled);
        Assert.Equal(2, GameManager.pickableItems.scrapCount);
    }

    [Fact]
    public void MomsDeath()
    {
        Load(2);
        Quiet("Waves", "Kid", "Obstacle");
        Animator anim = Get<Animator>("Model");
        GameObject gun = Find("Gun"), mom = Find("Mom");
        // A grunt 1.8 units from the mother must get the gun hidden within 2 s. canMove then stays
        // false even when set true for a frame. A second later the lose panel shows and the mother
        // is destroyed.
        Object.Instantiate(Prefab(0), new Vector3(0, 0, -1.8f), Quaternion.identity);
        Assert.True(Until(() => !gun.activeSelf, 2));
        Assert.False(anim.GetBool("canMove"));
        anim.SetBool("canMove", true);
        Run(1);
        Assert.False(anim.GetBool("canMove"));
        Assert.False(Find("LoosePanel").activeSelf);
        Wait(1);
        Assert.True(Find("LoosePanel").activeSelf);
        Assert.False(mom);
    }

    [Fact]
    public void Waves()
    {
        Load(2);
        Quiet("Spawner", "Mom", "Kid", "Obstacle");
        // Only the wave spawner runs here. Two grunts arrive between 2.9 and 3.1 s, and the tank
        // between 22.9 and 23.1 s.
        Wait(2.9f);
        Assert.Equal(0, Count("Grunt(Clone)"));
        Wait(0.2f);
        Assert.Equal(2, Count("Grunt(Clone)"));
        Wait(19.8f);
        Assert.Equal(0, Count("Tank(Clone)"));
        Assert.True(Until(() => Count("Tank(Clone)") == 1, 0.2f));
        // Its fists would crush the grunts, whose trigger spheres reach 80 m.
        Find("Tank(Clone)").SetActive(false);
        // Thirty more seconds bring no further grunt or tank. Count still finds the inactive tank,
        // because it matches every object by name.
        Wait(30);
        Assert.Equal((2, 1), (Count("Grunt(Clone)"), Count("Tank(Clone)")));
        Click("ReturnMenuFn");
        Assert.NotNull(Find("Menu"));
    }

    [Fact]
    public void EndlessSpawns()
    {
        Load(2);
        Quiet("Waves", "Mom", "Kid");
        // With the waves, mother and kid off, the first fruit appears on a garden spawn point
        // between 4.9 and about 10.1 s. The first grunt appears at 40 s (±0.1) and a tank within
        // another 40.1 s, both on spawner points, by which time a second grunt exists.
        float start = Time.time;
        var points = Get<AshWaveSpawn_Script>("Spawner").SpPts.Select(p => p.transform.position).ToArray();
        var garden = Get<Garden_Script>("Garden").SpawnPts.Select(p => p.transform.position).ToArray();
        Wait(4.9f);
        Assert.Equal(0, Count("Fruit(Clone)"));
        Assert.True(Until(() => Count("Fruit(Clone)") == 1, 5.2f));
        Assert.Contains(Find("Fruit(Clone)").transform.position, garden);
        Assert.True(Until(() => Count("Grunt(Clone)") == 1, 40));
        Assert.InRange(Time.time - start, 39.9f, 40.1f);
        Assert.Contains(Find("Grunt(Clone)").transform.position, points);
        Assert.True(Until(() => Count("Tank(Clone)") == 1, 40.1f));
        Assert.Contains(Find("Tank(Clone)").transform.position, points);
        Assert.Equal(2, Count("Grunt(Clone)"));
    }

    [Fact]
    public void Effects()
    {
        Load(2);
        // One frame after it appears, the explosion's colour over lifetime must be the very
        // gradient of its first colour group. It must outlast the next 1.9 s and be gone by 2.1 s.
        GameObject explosion = Object.Instantiate(Prefab(0).GetComponentInChildren<GruntMovement_Script>().ExpObj, Vector3.zero, Quaternion.identity);
        var group = explosion.GetComponent<particleColorChanger>().colorChangeList[0];
        Run(1);
        Assert.Same(group.customer_Gradient, explosion.GetComponent<ParticleSystem>().colorOverLifetime.color);
        Wait(1.9f);
        Assert.True(explosion);
        Wait(0.2f);
        Assert.False(explosion);
    }

    [Fact]
    public void Ground()
    {
        Load(2);
        // A Baby at height 0.2 is snapped to y = 0 after a frame and counts as on the ground. At
        // 0.5, OnGround is false and the height is left alone.
        var baby = new GameObject("Baby").AddComponent<allazo.Baby>();
        baby.transform.position = new Vector3(1, 0.2f, 1);
        Run(1);
        Assert.True(baby.OnGround());
        Assert.Equal(new Vector3(1, 0, 1), baby.transform.position);
        baby.transform.position = new Vector3(1, 0.5f, 1);
        Assert.False(baby.OnGround());
        Assert.Equal(0.5f, baby.transform.position.y);
    }

    [Fact]
    public void GunAnimationEvents()
    {
        Load(2);
        // The model's DespawnGun and SpawnGun messages must switch the Gun object off and back on.
        Find("Model").SendMessage("DespawnGun");
        Assert.False(Find("Gun").activeSelf);
        Find("Model").SendMessage("SpawnGun");
        Assert.True(Find("Gun").activeSelf);
    }
}
