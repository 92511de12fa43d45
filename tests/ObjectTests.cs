// Jobs 20-26: the level objects of lvl_sewer (destructibles, doors, lift, hook, warps, gap, ambient objects).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ObjectTests
{
    // Places a player (feet at y - 1.45) and lets it settle a frame.
    static NewPlayerControl Put(string name, float x, float y = 1.45f)
    {
        Transform t = Game.Obj(name).transform;
        t.position = new Vector3(x, y, 0f);
        Game.Wait(0.04f);
        return t.GetComponent<NewPlayerControl>();
    }

    static void Shoot(string fire) { Game.Do("press " + fire); Game.Wait(0.1f); Game.Do("release " + fire); }

    static void Damage(string obj, float damage)
    {
        Game.Obj(obj).SendMessage("damageObject", new float[] { 1, 1, damage, 1, 0 });
    }

    static float Yaw(string door) { return Game.Obj(door).transform.Find("Leaf").eulerAngles.y; }

    [Fact]
    public void Job20_Destructibles()
    {
        Game.Start("lvl_sewer");
        Barrel barrel = Game.Get<Barrel>("Barrel");
        Put("Player1", 27f);
        Shoot("Fire1");
        Assert.Equal(28f, barrel.health);                                  // one pistol shot
        Assert.True(barrel.capsColl.enabled && !barrel.boxColl.enabled);   // rolls on its side
        Assert.Equal(Color.Lerp(new Color(0.3f, 0.5f, 0.3f), Color.red, 0.72f), Game.Get<MeshRenderer>("BarrelMesh").material.color);
        Game.Wait(0.5f);
        Assert.True(barrel.transform.position.x > 34f);                    // away from the shot
        Damage("Barrel", 19f);
        Assert.Equal(Color.yellow, Game.Get<MeshRenderer>("BarrelMesh").material.color);   // blinks under a fifth
        Damage("Barrel", 10f);
        Assert.NotNull(Game.Obj("partExplode(Clone)"));
        Assert.False(Game.Get<MeshRenderer>("BarrelMesh").enabled);
        Assert.False(barrel.capsColl.enabled || barrel.boxColl.enabled);   // exploded while rolling: nothing left to hit
        Assert.True(Game.Until(() => Game.Get<MeshRenderer>("BarrelMesh").enabled, 4.1f));
        Assert.Equal(new Vector3(33f, 1f, 0f), barrel.transform.position); // back at its start, whole
        Assert.Equal(50f, barrel.health);
        Assert.True(barrel.boxColl.enabled && !barrel.capsColl.enabled);

        Transform crate = Game.Obj("CrateExplode").transform;
        Put("Player1", 39f);
        Game.Do("press Fire1");
        Assert.True(Game.Until(() => crate.position.y > 20f, 2f));              // third shot: exploded, parked away
        Game.Do("release Fire1");
        Game.Wait(4f);
        Assert.Equal(new Vector3(46f, 1f, 0f), crate.position);

        Put("Player1", 48f);
        Game.Do("press Fire1");
        Assert.True(Game.Until(() => Game.Obj("VasePiece(Clone)") != null, 1f));
        Game.Do("release Fire1");
        int pieces = Engine.SceneObjects().Count(g => g.name == "VasePiece(Clone)");
        Assert.InRange(pieces, 2, 4);
        Assert.NotNull(Game.Obj("VaseDust(Clone)"));
        Game.Wait(0.6f);
        Assert.Null(Game.Obj("Vase"));                                     // gone once its break sound ended

        Put("Player1", 71f);
        Fusebox fuse = Game.Get<Fusebox>("Fusebox");
        SnapDoor remote = Game.Get<SnapDoor>("DoorRemote");
        Assert.False(remote.isOpen);
        Shoot("Fire1");
        Assert.Equal(Color.gray, fuse.bodyMesh.material.color);
        Assert.Equal(Color.black, fuse.led1.material.color);
        Assert.All(Game.Obj("Wire").GetComponentsInChildren<LineRenderer>(), l => Assert.Same(fuse.wireOffMat, l.sharedMaterial));
        Assert.True(remote.isOpen);
        Game.Wait(2f);
        Assert.InRange(Yaw("DoorRemote"), 0f, 10f);                        // swung open

        GameObject lost = Game.Obj("CrateRespawn");                        // broken with no pieces to leave: back after respawnSec
        Damage("CrateRespawn", 1000f);
        Assert.False(lost.collider.enabled);
        Game.Wait(3.1f);
        Assert.True(lost != null && lost.collider.enabled);
        Game.NoExceptions();
    }

    [Fact]
    public void Job21_Doors()
    {
        Game.Start("lvl_sewer");
        SnapDoor open = Game.Get<SnapDoor>("DoorOpen");                    // a door marked open starts open, silently
        Assert.True(open.isOpen);
        Assert.All(Game.Obj("DoorOpen").GetComponentsInChildren<AudioSource>(), a => Assert.False(a.isPlaying));

        SnapDoor touch = Game.Get<SnapDoor>("DoorTouch");
        NewPlayerControl p1 = Put("Player1", 54f);
        Game.Do("axis Horizontal 1");
        Assert.True(Game.Until(() => touch.isOpen, 1f));
        Assert.True(Game.Until(() => p1.transform.position.x > 62.5f, 3f), "walked through, into the manual door");
        Assert.InRange(Yaw("DoorTouch"), 0f, 45f);                         // swings away from the player, to +x
        Game.Do("axis Horizontal 0");
        Assert.Equal(0f, p1.transform.position.z);                         // the leaf pushed it along x or y only
        Assert.True(Game.Until(() => !touch.isOpen, 1f));                        // shuts after the last one left

        SnapDoor manual = Game.Get<SnapDoor>("DoorManual");
        Game.Wait(0.5f);
        Assert.False(manual.isOpen);                                       // touch alone does not open it
        Game.Do("axis Vertical 1");
        Assert.True(Game.Until(() => manual.isOpen, 0.2f));
        Game.Do("axis Vertical 0");
        Assert.InRange(Yaw("DoorOpen"), 0f, 10f);
        Game.NoExceptions();
    }

    // SnapDoor: a player coming from the right swings it to -x; it shuts when that player is gone from inside without
    // leaving; a remote door ignores touch and up.
    [Fact]
    public void DoorRules()
    {
        Game.Start("lvl_sewer");
        Game.Wait(0.1f);                                                   // players set up their indicators
        SnapDoor touch = Game.Get<SnapDoor>("DoorTouch");
        Put("Player1", 61.4f);
        Game.Do("axis Horizontal -1");
        Assert.True(Game.Until(() => touch.isOpen, 1f));
        Game.Do("axis Horizontal 0");
        Assert.True(touch.opensToLeft);
        Game.Wait(1.5f);
        Assert.InRange(Yaw("DoorTouch"), 160f, 200f);
        Put("Player1", 40f);
        Assert.False(touch.isOpen);

        NewPlayerControl p3 = Put("Player3", 54f);                         // dying inside leaves no exit: it shuts all the same
        Game.Do("axis Horizontal3 1");
        Assert.True(Game.Until(() => p3.transform.position.x > 57.5f, 2f));
        Game.Do("axis Horizontal3 0");
        Game.Wait(1.2f);
        p3.Kill(0);
        Assert.True(Game.Until(() => !touch.isOpen, 3f));

        SnapDoor remote = Game.Get<SnapDoor>("DoorRemote");
        Put("Player2", 122.5f);
        Game.Do("axis Vertical2 1");
        Game.Wait(0.3f);
        Game.Do("axis Vertical2 0");
        Assert.False(remote.isOpen);
        Assert.InRange(Yaw("DoorRemote"), 80f, 100f);
        Game.NoExceptions();
    }

    [Fact]
    public void Job22_Lift()
    {
        Game.Start("lvl_sewer");
        Lift3D lift = Game.Get<Lift3D>("Lift");
        Transform door0 = Game.Obj("LiftDoor0").transform, door1 = Game.Obj("LiftDoor1").transform;
        Assert.Equal(6f, door0.position.z);                                // its floor's door stands open
        NewPlayerControl p1 = Put("Player1", 83.5f);
        Game.Do("axis Vertical 1");
        Game.Wait(0.1f);
        Game.Do("axis Vertical 0");
        Assert.Equal(1, lift.actFloor);
        Assert.Equal(0f, door0.position.z);                                // doors close on departure
        Assert.True(Game.Until(() => lift.direction == 0, 4f));
        Assert.Equal(7.1f, lift.transform.position.y, 1);
        Assert.True(p1.transform.position.y > 7f);                         // the rider came along
        Assert.Equal(6f, door1.position.z);
        Assert.Equal(0f, door0.position.z);

        Put("Player2", 80f);                                               // the floor switch calls it down
        Game.Do("axis Vertical2 1");
        Game.Wait(0.1f);
        Game.Do("axis Vertical2 0");
        Assert.Equal(0, lift.actFloor);
        Assert.True(Game.Until(() => lift.direction == 0, 4f));
        Assert.Equal(1.1f, lift.transform.position.y, 1);
        Assert.Equal(6f, door0.position.z);
        Assert.Equal(0f, door1.position.z);
        Game.NoExceptions();
    }

    // Lift3D: riders tagged Enemy are let go too; no floor above the top; coming down onto a player kills it.
    [Fact]
    public void LiftRules()
    {
        Game.Start("lvl_sewer");
        Lift3D lift = Game.Get<Lift3D>("Lift");
        Transform p2 = Game.Obj("Player2").transform;
        p2.tag = "Enemy";
        Put("Player2", 83.5f);
        Assert.Same(lift.transform, p2.parent);
        Game.Do("axis Horizontal2 1");
        Assert.True(Game.Until(() => p2.position.x > 86f, 1f));
        Game.Do("axis Horizontal2 0");
        Assert.Null(p2.parent);

        Put("Player3", 86.5f, 7.45f);                                      // the ledge switch calls it up
        Game.Do("axis Vertical3 1");
        Game.Wait(0.1f);
        Game.Do("axis Vertical3 0");
        Assert.True(Game.Until(() => lift.actFloor == 1 && lift.direction == 0, 4f));
        lift.activMsg(1);
        Assert.Equal(0, lift.direction);                                   // already at the top

        NewPlayerControl p4 = Put("Player4", 83.5f);                       // under it
        Put("Player1", 80f);
        Game.Do("axis Vertical 1");
        Game.Wait(0.1f);
        Game.Do("axis Vertical 0");
        Assert.True(Game.Until(() => p4.State == 80, 3f));
        Game.NoExceptions();
    }

    [Fact]
    public void Job23_Hook()
    {
        Game.Start("lvl_sewer");
        Hook hook = Game.Get<Hook>("Hook");
        NewPlayerControl p1 = Put("Player1", 99f);
        Game.Do("axis Vertical 1");
        Assert.True(Game.Until(() => hook.actPlayer == p1.transform, 0.2f));
        Assert.True(Game.Until(() => p1.transform.position.y > 8f, 2f), "pulled up");
        Assert.True(Game.Until(() => hook.actPlayer == null, 1f));              // thrown off at the top
        Assert.True(hook.paused);
        Assert.Null(hook.GetComponent<CharacterJoint>());
        Game.Do("axis Vertical 0");
        Assert.True(Game.Until(() => hook.transform.position.y <= 3.2f, 4f));   // back down after its pause

        Put("Player1", 99f);
        Game.Do("axis Vertical 1");
        Assert.True(Game.Until(() => hook.actPlayer != null, 0.2f));
        Game.Do("axis Vertical 0");                                        // letting go drops the player
        Game.Wait(0.04f);
        Assert.Null(hook.actPlayer);

        Assert.True(Game.Until(() => !hook.isBusy && hook.transform.position.y <= 3.2f, 6f));
        hook.hookDownSec = 1;                                              // a hook released by time: its pause at the top still holds
        Put("Player1", 99f);
        Game.Do("axis Vertical 1");
        Assert.True(Game.Until(() => hook.actPlayer != null, 0.2f));
        Assert.True(Game.Until(() => hook.actPlayer == null, 3f));
        Game.Do("axis Vertical 0");
        Game.Wait(0.1f);
        Assert.True(hook.paused);
        Game.NoExceptions();
    }

    [Fact]
    public void Job24_Warps()
    {
        Game.Start("lvl_sewer");
        NewPlayerControl p1 = Put("Player1", 93f, 7.45f);
        Game.Do("axis Horizontal 1");
        Assert.True(Game.Until(() => p1.transform.position.x > 100f, 0.5f));
        Game.Do("axis Horizontal 0");
        Assert.Equal(102f, p1.transform.position.x, 0);                    // at warpGoal

        Warpdoor a = Game.Get<Warpdoor>("WarpdoorA"), b = Game.Get<Warpdoor>("WarpdoorB");
        Put("Player1", 104f);
        Game.Do("axis Vertical 1");
        Assert.True(Game.Until(() => p1.transform.position.y > 7f, 0.2f));
        Game.Do("axis Vertical 0");
        Assert.Equal(89.5f, p1.transform.position.x, 1);                   // at the paired door
        Assert.Equal(1f, p1.transform.position.z);                         // still in cover: its own z kept
        Assert.True(a.isBusy && b.isBusy);
        Game.Wait(1.1f);
        Assert.False(a.isBusy || b.isBusy);
        Game.NoExceptions();
    }

    [Fact]
    public void Job25_Gap()
    {
        Game.Start("lvl_sewer");
        NewPlayerControl p1 = Put("Player1", 115.5f, 3f);
        Assert.True(Game.Until(() => p1.State == 80, 1f));                      // fell in: dead
        Assert.True(Game.Until(() => !Engine.SceneObjects().Any(g => g.name == "Corpse(Clone)"), 1f));  // its ragdoll removed

        GameObject crate = Game.Obj("CrateRespawn");
        crate.transform.position = new Vector3(115.5f, 3f, 0f);
        Assert.True(Game.Until(() => !crate.collider.enabled, 1f));             // damage -1: hidden, coming back
        Game.Wait(3f);
        Assert.Equal(new Vector3(117.5f, 2.5f, 0f), crate.transform.position);
        Assert.True(crate.collider.enabled);
        Game.NoExceptions();
    }

    [Fact]
    public void Job26_AmbientObjects()
    {
        Game.Start("lvl_sewer");
        Transform buoy = Game.Obj("Buoy").transform;
        Put("Player1", 111f, 2.95f);                                       // on the gap's left ledge
        Shoot("Fire1");
        Assert.True(Game.Until(() => Game.Get<AudioSource>("GasBottle").isPlaying, 1f));   // shot off the ledge, it clanged
        Game.Wait(4.9f - Time.time);
        Assert.True(buoy.position.y > 2f);                                 // floats at the surface (rested at 0.5)
        LineRenderer rope = buoy.GetComponent<LineRenderer>();
        Assert.True(Vector3.Distance(buoy.position, rope.GetPosition(0)) < 0.2f);   // one step behind at most
        Assert.Equal(new Vector3(70f, 5f, -3f), rope.GetPosition(1));
        TimedRain rain = Game.Get<TimedRain>("Rain");
        Assert.InRange(rain.partSys.emissionRate, 150f, 250f);            // about halfway: about a quarter
        Assert.Equal(rain.partSys.emissionRate / 800f, rain.rainSnd.volume / 0.5f, 3);   // volume ramps alike (volSnd 0.5)
        float t = Time.time;
        Assert.Equal(180f * t % 360f, Game.Obj("Fan").transform.eulerAngles.z, 0);
        Assert.Equal(720f - 90f * t, Game.Obj("Wheel").transform.eulerAngles.z, 0);
        Assert.Equal(0.5f * t, Game.Get<MeshRenderer>("ScrollSign").material.mainTextureOffset.x, 3);
        Assert.Null(Game.Obj("Flare"));
        Assert.NotNull(Game.Obj("BlinkItem"));
        Game.Wait(6.1f - Time.time);
        Assert.Null(Game.Obj("BlinkItem"));                                // gone 6 s after its start
        Game.NoExceptions();
    }
}
