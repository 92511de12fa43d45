// Jobs 12-17: the player character in a level (movement, shooting, ammo boxes and weapons, punch, grenade, death and respawn),
// then the rules they rest on: the player's states and BoxAmmo's item coding.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the level fresh, through StartLevel or Game.Start, and drives players with
/// input strings passed to Game.Do. State values follow the tests' own comments: 10 standing, 20
/// ducked, 30 rolling, 40 in cover, 70 knocked out, 80 dead.
/// </summary>
public class PlayerTests
{
    // lvl_sewer opened alone (test mode: deathmatch, 4 players), played from the end of its start splash.
    static void StartLevel()
    {
        Game.Start("lvl_sewer");
        // Gives the splash at most 1 s to hide, then waits 0.2 s more so that each test begins
        // with players already able to move.
        Assert.True(Game.Until(() => !Game.Obj("msgTex").activeSelf, 1f), "start splash did not end");
        Game.Wait(0.2f);
    }

    /// <summary>
    /// Pl and Main look their component up again on every call, so a reference is never held across
    /// a Game.Start.
    /// </summary>
    static NewPlayerControl Pl(int id) { return Game.Get<NewPlayerControl>("Player" + id); }
    static MainGame Main { get { return Game.Get<MainGame>("_MainScript"); } }
    /// <summary>
    /// Only teleports the player. Callers must wait before checking anything. Setting z to 0 also
    /// takes a player out of cover (z 1). y 1.45 is the standing height that Job12 checks.
    /// </summary>
    static void Put(int id, float x) { Game.Obj("Player" + id).transform.position = new Vector3(x, 1.45f, 0f); }
    /// <summary>
    /// Matches exact names, so spawned prefabs are counted by their "(Clone)" suffix.
    /// </summary>
    static int Count(string name) { return Engine.SceneObjects().Count(g => g.name == name); }

    /// <summary>
    /// The default hold of 0.04 s gives a single shot; BoxAmmo_ItemCodingAndRespawn holds for 0.5 s
    /// to test automatic fire.
    /// </summary>
    static void Fire(int id, float hold = 0.04f)
    {
        Game.Do("press Fire" + id);
        Game.Wait(hold);
        Game.Do("release Fire" + id);
    }

    // A box holding one item, where the player stands; the player ducks into it.
    static BoxAmmo TakeBox(int id, bool[] guns, bool[] sec, bool[] obj)
    {
        // The box is built from parts: a trigger collider for the pickup, a renderer and audio for
        // its show and hide, and a TextMesh that receives the item name.
        GameObject b = new GameObject("TestBox");
        b.transform.position = Game.Obj("Player" + id).transform.position;
        b.AddComponent<BoxCollider>().isTrigger = true;
        b.AddComponent<MeshRenderer>();
        b.AddComponent<AudioSource>();
        BoxAmmo box = b.AddComponent<BoxAmmo>();
        box.textMesh = new GameObject("Text").AddComponent<TextMesh>();
        box.textMesh.gameObject.AddComponent<MeshRenderer>();
        box.guns = guns; box.secWeapons = sec; box.objects = obj;
        // A 1 s respawn is short enough for BoxAmmo_ItemCodingAndRespawn to wait for the box to
        // return.
        box.respawnSec = 1f;
        Game.Wait(0.04f);
        // The box can already be destroyed after the first wait. Unity's null check then returns
        // null, and Job16's NotNull catches that.
        if (box == null) return null;
        // Ducking is the pickup input. It is held for 0.1 s, then released, then 0.1 s more passes
        // so the item is applied before returning.
        Game.Do("axis Vertical -1");
        Game.Wait(0.1f);
        Game.Do("axis Vertical 0");
        Game.Wait(0.1f);
        return box;
    }

    [Fact]
    public void Job12_PlayerMovement()
    {
        StartLevel();
        Transform p1 = Game.Obj("Player1").transform;
        Assert.Equal(1.45f, p1.position.y, 1);                   // stands on the floor
        Game.Do("axis Horizontal -1");
        Game.Wait(0.5f);
        Game.Do("axis Horizontal 0");
        // Worked numbers: 0.5 s at 12 units/s is 6 units, so a start near x -20 ends inside this
        // range.
        Assert.InRange(p1.position.x, -26.5f, -25f);            // 12 units/s to the left
        Assert.Equal(180f, p1.eulerAngles.y, 1);                 // turned
        Game.Do("press Jump1");
        Game.Wait(0.2f);
        Game.Do("release Jump1");
        Assert.True(p1.position.y > 3f, "no jump");
        Assert.True(Game.Until(() => Pl(1).State == 10 && p1.position.y < 1.5f, 1.5f), "did not land");

        // y -61 lies below the level, so the fall counts as a death without any attacker.
        p1.position = new Vector3(-20f, -61f, 0f);               // off the map
        Game.Wait(0.1f);
        Assert.Equal(80, Pl(1).State);
        // Kills is indexed by player id, so index 1 is Player1's score.
        Assert.Equal(-1, Main.Kills[1]);                         // a suicide costs one
        Game.NoExceptions();
    }

    [Fact]
    public void Job13_Shooting()
    {
        StartLevel();
        Fire(1);
        Game.Wait(0.04f);
        // Exactly one bullet is counted, because a pistol press fires once.
        Assert.Equal(1, Count("Bullet(Clone)"));
        Assert.True(Game.Until(() => Pl(2).State == 80, 1f), "Player2 not shot");   // one shot kills
        // Player3 stands behind Player2 on the same line and must stay standing.
        Assert.Equal(10, Pl(3).State);                           // the first collider took the bullet
        Assert.Equal(1, Main.Kills[1]);
        Assert.True(Game.Until(() => Count("Bullet(Clone)") == 0, 1.2f), "bullet outlived its lifetime");
        Game.NoExceptions();
    }

    [Fact]
    public void Job14_AmmoBoxesAndWeapons()
    {
        StartLevel();
        MainLvlObjects lvl = Game.Get<MainLvlObjects>("_MainScript");
        lvl.respawnSec = 0.5f;                                   // shorter waits after the first box
        // The lambda re-reads the boxes on each call and counts only those whose collider is
        // enabled, meaning boxes that are out and can be taken.
        Func<BoxAmmo[]> outBoxes = () => lvl.ammoBoxes.Select(t => t.GetComponent<BoxAmmo>()).Where(b => b.collider.enabled).ToArray();
        Assert.Empty(outBoxes());                                // all start hidden, MainLvlObjects brings them out
        Assert.True(Game.Until(() => outBoxes().Length == lvl.ammoAtOneTime, 15f), "fewer boxes than ammoAtOneTime");

        BoxAmmo box = outBoxes()[0];
        // Overrides the box's random draw before pickup. Class 0 selects the guns array, and index
        // 1 there is the shotgun.
        box.actObjClass = 0; box.actObj = 1; box.actRounds = 6;  // its draw: the shotgun
        Put(1, box.transform.position.x);
        Game.Do("axis Vertical -1");
        Game.Wait(0.1f);
        Game.Do("axis Vertical 0");
        Game.Wait(0.1f);
        NewPlayerControl p1 = Pl(1);
        Assert.Equal(1, p1.actGun);
        Assert.Equal("newGun", p1.actGunObj.name);
        Assert.False(box.collider.enabled || box.GetComponent<MeshRenderer>().enabled);
        // ammoActNr counts boxes currently out, so taking one lowers it by one.
        Assert.Equal(lvl.ammoAtOneTime - 1, lvl.ammoActNr);

        p1.gunRounds = 1;                                        // the last round: 5 pellets, then back to the pistol
        Fire(1);
        Game.Wait(0.04f);
        Assert.Equal(5, Count("Bullet(Clone)"));
        Game.Wait(0.5f);
        Assert.Equal(0, p1.actGun);
        Assert.True(p1.Gun.activeSelf && p1.actGunObj == null);

        Assert.True(Game.Until(() => outBoxes().Length == lvl.ammoAtOneTime, 15f), "no box came back");
        Game.NoExceptions();

        // The second part goes through the menu so that the Globals edits below reach the level it
        // starts.
        Game.Start("MainMenu");                                  // no item for the boxes: they are removed, none is spawned
        Globals gs = Game.Get<Globals>("_Globals");
        gs.ammobox_guns = new[] { true, false, false }; gs.ammobox_secWeapons = new[] { false }; gs.ammobox_objects = new[] { false };
        Game.Do("click Menu btStartGame");
        // Five seconds lets the level load and its box setup run before BoxesAmmo is checked.
        Game.Wait(5f);
        Assert.Null(Game.Obj("BoxesAmmo"));
        Game.NoExceptions();
    }

    [Fact]
    public void Job15_Punch()
    {
        StartLevel();
        Put(1, -9.4f);                                           // next to Player2 (x -8), facing it
        Game.Wait(0.1f);
        Fire(1);
        NewPlayerControl p2 = Pl(2);
        Assert.Equal(70, p2.State);                              // knocked out, no shot fired
        Assert.Equal(0, Count("Bullet(Clone)"));
        Game.Wait(0.5f);
        Assert.True(p2.transform.position.x > -6.5f, "not pushed");
        Assert.True(Game.Until(() => p2.State == 20, 0.6f), "not up after 1 s");

        // -0.5 is enough to turn Player1 to face left. Put then places it 1.4 units left of
        // Player2, so Player2 is behind it.
        Game.Do("axis Horizontal -0.5");                         // turned away: no punch, a shot instead
        Game.Wait(0.1f);
        Game.Do("axis Horizontal 0");
        Put(1, p2.transform.position.x - 1.4f);
        Game.Wait(0.3f);
        Fire(1);
        Assert.NotEqual(70, p2.State);
        Assert.Equal(1, Count("Bullet(Clone)"));
        Game.NoExceptions();
    }

    [Fact]
    public void Job16_GrenadeAndExplosions()
    {
        StartLevel();
        // Puts Player2 at x -11, in front of Player1 and within the grenade's blast. secWeapons[0]
        // below is the grenade.
        Put(2, -11f);
        Assert.NotNull(TakeBox(1, new[] { false }, new[] { true }, new[] { false }));
        NewPlayerControl p1 = Pl(1);
        Assert.NotNull(p1.actSecWeapon);
        Game.Do("press Throw1");                                 // charge for a second
        Game.Wait(1f);
        Assert.NotNull(p1.ThrowObj);
        Game.Do("release Throw1");
        // 0.3 s after release, the grenade has left the hand and been unparented.
        Game.Wait(0.3f);
        Assert.Null(p1.ThrowObj);
        GameObject grenade = Game.Obj("throwObj");
        Assert.Null(grenade.transform.parent);
        Assert.True(grenade.rigidbody.velocity.x > 1f, "not thrown forward");
        // Unity nulls the reference once the grenade object is destroyed by its explosion.
        Assert.True(Game.Until(() => grenade == null, 3f), "no explosion");
        Assert.Equal(80, Pl(2).State);                           // in the radius: dead, credited to the thrower's team
        Assert.Equal(1, Main.Kills[1]);
        Assert.Equal(10, p1.State);                              // out of the radius
        Assert.Equal(1, Count("partExplode(Clone)"));

        GameObject mine = Engine.Prefab("Mine");                 // a second throwable: the one picked up is thrown
        mine.AddComponent<BoxCollider>().isTrigger = true;
        mine.AddComponent<Rigidbody>().isKinematic = true;
        // Keeps the grenade in slot 0 and adds the mine as slot 1.
        p1.secWeapons = new[] { p1.secWeapons[0], mine };
        // Uses the box coding class, item, rounds: here class 1 (secondary weapons), item 1 (the
        // mine), 1 round.
        p1.addWeapon(new[] { 1, 1, 1 });
        Game.Wait(0.3f);
        Game.Do("press Throw1");
        Game.Wait(0.1f);
        // Only the mine got a BoxCollider, so finding one proves the mine, not the grenade, was
        // thrown.
        Assert.NotNull(p1.ThrowObj.GetComponent<BoxCollider>());
        Game.Do("release Throw1");
        Game.NoExceptions();
    }

    [Fact]
    public void Job17_DeathAndRespawn()
    {
        StartLevel();
        Fire(1);
        NewPlayerControl p2 = Pl(2);
        Assert.True(Game.Until(() => !p2.gameObject.activeSelf, 0.5f), "Player2 not dead");
        // Single also asserts that exactly one ragdoll exists.
        GameObject corpse = Engine.SceneObjects().Single(g => g.name == "Corpse(Clone)");
        Transform hips = corpse.transform.Find("Armature/mixamorig_Hips");
        Assert.Contains(hips, Game.Get<Camera3>("_MainCam").Objects);   // the camera tracks the ragdoll
        Assert.True(corpse.transform.Find("AudioPlayer").audio.isPlaying, "no scream");
        Assert.True(Game.Until(() => p2.gameObject.activeSelf && p2.State == 10, 2.1f), "no respawn");
        float x = p2.transform.position.x;                       // at a start position, x scattered by 10 %
        // Worked numbers: for a start at s.x -8 the bound is 0.8 + 1 = 1.8, so x may lie between
        // -9.8 and -6.2.
        Assert.Contains(Main.playerPos, s => Mathf.Abs(x - s.x) <= Mathf.Abs(s.x) * 0.1f + 1f);   // (or pushed off a player there)
        // 22 is the same damage that body armour lets a player survive in
        // BoxAmmo_ItemCodingAndRespawn. Here it must leave State at 10 because of spawn
        // protection.
        p2.damageObject(new float[] { 3, 3, 22, 1, 1 });         // unhurt for antiSpawnKill
        Assert.Equal(10, p2.State);
        Game.Wait(2f);
        Assert.InRange(hips.position.y, 0.9f, 1.1f);            // landed on the floor
        Assert.True(Game.Until(() => corpse == null, 6f), "ragdoll not removed");
        Game.NoExceptions();
    }

    [Fact]
    public void PlayerStates_DuckRollCoverCeilingDeath()
    {
        StartLevel();
        NewPlayerControl p1 = Pl(1);
        BoxCollider box = (BoxCollider)p1.collider;
        Transform t = p1.transform;
        Game.Do("axis Vertical -1");                             // duck: smaller box, feet kept
        Game.Wait(0.1f);
        Assert.Equal(20, p1.State);
        // Bottom of the box: -0.5 - 1.9/2 = -1.45, the 1.45 the Put helpers use as feet height.
        Assert.Equal(new Vector3(1f, 1.9f, 1f), box.size);
        Assert.Equal(-0.5f, box.center.y);
        Game.Do("axis Vertical 0");
        Game.Wait(0.1f);
        Assert.Equal(10, p1.State);
        Assert.Equal(2.9f, box.size.y, 3);

        Game.Do("axis Vertical 1");                              // cover: z 1, no shooting
        Game.Wait(0.1f);
        Assert.Equal(40, p1.State);
        Assert.Equal(1f, t.position.z);
        Fire(1);
        Assert.Equal(0, Count("Bullet(Clone)"));
        Game.Do("axis Vertical 0");
        Game.Wait(0.1f);
        Assert.Equal(10, p1.State);
        Assert.Equal(0f, t.position.z);

        // Ducks first, then moves under the ceiling at x 18, so releasing the key there tests that
        // standing is blocked.
        Game.Do("axis Vertical -1");                             // under the low ceiling it stays ducked
        Game.Wait(0.1f);
        Put(1, 18f);
        Game.Do("axis Vertical 0");
        Game.Wait(0.2f);
        Assert.Equal(20, p1.State);
        Assert.Equal(1.9f, box.size.y, 3);
        // Away from the ceiling at x -5, the same released input now lets the player stand.
        Put(1, -5f);
        Game.Wait(0.1f);
        Assert.Equal(10, p1.State);

        // Kill(2) credits player 2, which the Kills[2] check confirms. GotHit right after must not
        // move State off 80.
        p1.Kill(2);                                              // dead: nothing but the respawn changes the state
        p1.GotHit();
        Assert.Equal(80, p1.State);
        Assert.Equal(1, Main.Kills[2]);
        Assert.True(Game.Until(() => p1.State == 10, 2.2f), "no respawn");
        // Respawn restores health to 1, the unarmoured value; one 22-damage shot kills at that
        // level.
        Assert.Equal(1f, p1.health);

        Put(1, -20f);
        Game.Do("axis Vertical -1");                             // ducked and pushed: a roll of 8 units in 0.5 s
        Game.Do("axis Horizontal 1");
        Game.Wait(0.1f);
        Assert.Equal(30, p1.State);
        Game.Do("axis Horizontal 0");
        Game.Do("axis Vertical 0");
        Assert.True(Game.Until(() => p1.State != 30, 0.5f), "roll did not end");
        // From x -20, the 8-unit roll ends near -12.
        Assert.InRange(t.position.x, -13f, -11f);
        Assert.True(Game.Until(() => p1.State == 10, 1f), "did not stand up after the roll");
        Game.NoExceptions();
    }

    [Fact]
    public void BoxAmmo_ItemCodingAndRespawn()
    {
        StartLevel();
        NewPlayerControl p1 = Pl(1);
        BoxAmmo smg = TakeBox(1, new[] { false, false, true }, new[] { false }, new[] { false });
        Assert.Equal("SMG", smg.textMesh.text);
        Assert.Equal(2, p1.actGun);
        Fire(1, 0.5f);                                           // held: automatic fire every 0.09 s
        // Worked numbers: 0.5 s / 0.09 s ≈ 5.6, so 5 or 6 of the 16 rounds are spent.
        Assert.InRange(16 - p1.gunRounds, 5, 6);
        Assert.False(smg.collider.enabled);                      // own timer: back after respawnSec
        Assert.True(Game.Until(() => smg.collider.enabled, 1f), "box did not come back");

        BoxAmmo grenade = TakeBox(1, new[] { false, false, false }, new[] { true }, new[] { false });
        Assert.Equal("Grenade", grenade.textMesh.text);
        // The coding is class, item, rounds: class 1 is secondary weapons, item 0 the grenade, 3
        // rounds.
        Assert.Equal(new[] { 1, 0, 3 }, new[] { grenade.actObjClass, grenade.actObj, grenade.actRounds });
        Assert.Same(p1.secWeapons[0], p1.actSecWeapon);

        BoxAmmo armour = TakeBox(1, new[] { false, false, false }, new[] { false }, new[] { true });
        Assert.Equal("Body Armour", armour.textMesh.text);
        // After one 22-damage hit, 23 leaves 1, which is why State stays 10.
        Assert.Equal(23f, p1.health);
        p1.damageObject(new float[] { 2, 2, 22, 1, 1 });         // survives one shot
        Assert.Equal(10, p1.State);

        armour.respawnSec = 0f;                                  // no respawn time: taken for good
        // Shows the box again at the player's spot so it can be taken a second time, this time
        // with no respawn time.
        armour.enableBox();
        Game.Do("axis Vertical -1");
        Game.Wait(0.1f);
        Game.Do("axis Vertical 0");
        Game.Wait(0.1f);
        // Unity's == reports a destroyed object as null.
        Assert.True(armour == null, "box kept");
        Game.NoExceptions();
    }

    [Fact]
    public void Shooting_TeamsFriendlyFireAndObjects()
    {
        StartLevel();
        // The team is set on both components, NewPlayerControl and PlayerGames, before the shot.
        Pl(2).teamID = 1;                                        // Player2 joins Player1's team
        Game.Get<PlayerGames>("Player2").teamID = 1;
        Fire(1);
        Assert.True(Game.Until(() => Pl(3).State == 80, 1f), "bullet did not pass the teammate");
        Assert.Equal(10, Pl(2).State);
        Assert.Equal(1, Main.Kills[1]);
        Game.Wait(0.5f);
        Pl(1).friendlyFire = true;
        Fire(1);
        Assert.True(Game.Until(() => Pl(2).State == 80, 1f), "friendly fire did not hit");
        // Kills[1] stays at 1 from the first kill.
        Assert.Equal(1, Main.Kills[1]);                          // a teammate's kill is not scored
        // Turns Player1 left and waits, so the next shot hits the wall instead of a player.
        Game.Do("axis Horizontal -0.5");                         // a shot into the wall: sparks
        Game.Wait(0.6f);
        Fire(1);
        Assert.True(Game.Until(() => Count("Sparks(Clone)") == 1, 1f), "no impact on the wall");
        Game.NoExceptions();
    }

    [Fact]
    public void Explosion_ArchitectureShieldsAndBodiesPushed()
    {
        StartLevel();
        // Player2 at x -8 is behind this wall at -9, as seen from a blast at -11.5.
        GameObject wall = new GameObject("Shield");                // Architecture between the blast and Player2
        wall.transform.position = new Vector3(-9f, 1.5f, 0f);
        wall.AddComponent<BoxCollider>().size = new Vector3(0.4f, 3f, 1f);
        wall.layer = 10;
        // Player3 at -12.5 is one unit from the blast, with nothing in between.
        Put(3, -12.5f);
        GameObject crate = new GameObject("Crate");
        // The crate sits right of the blast centre, so a push away from it means positive x
        // velocity.
        crate.transform.position = new Vector3(-11f, 0.5f, 0f);
        crate.AddComponent<BoxCollider>();
        crate.AddComponent<Rigidbody>();
        Game.Wait(0.1f);
        Game.Get<MainFX>("_MainScript").explode(new Vector3(-11.5f, 1f, 0f), 1);
        Game.Wait(0.1f);
        Assert.Equal(10, Pl(2).State);
        Assert.Equal(80, Pl(3).State);
        // The kill goes to player 1, matching the 1 passed to explode.
        Assert.Equal(1, Main.Kills[1]);
        Assert.True(crate.rigidbody.velocity.x > 0.5f, "crate not pushed");
        Game.NoExceptions();
    }
}
