// Stand-in of the Unity player: the level objects of jobs 20-26 (destructibles, doors, lift, hook, warps, gap, ambient
// objects), placed at x 30..125 on the level floor (top y = 0), built in code from blank placeholders.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        // Along the floor (player height 2.9, shots fly about 1.65 above the feet): Barrel x 33, CrateExplode 46,
        // Vase (breaks into pieces) 54, DoorTouch 58, DoorManual 64, Water pool x 68..72 with the Buoy on its rope (z -3),
        // Fusebox 75 (its wire runs high to DoorRemote), Rain 78, SwitchLiftDown 80, Lift shaft x 82..85 (floors y 0
        // and 6; LiftDoor0 at x 82, LiftDoor1 at x 85), the Ledge x 85..95 at y 6 with SwitchLiftUp, WarpdoorB and the
        // Warp (to x 102 on the floor), Hook 99 (rope top y 13), WarpdoorA 104, DoorOpen (touch door marked open) 107.5,
        // Fan/Wheel/ScrollSign high at z 3..4, Flare and BlinkItem at z -3, GapLedgeL x 110..114 and GapLedgeR
        // x 117..121 (1.5 high) with the Gap trigger between, the GasBottle (impact sound) on GapLedgeL, CrateRespawn on
        // GapLedgeR, DoorRemote 124. Ledges, lift and warps are on the walking plane z 0; all can be walked or jumped to.
        public static void LevelObjects()
        {
            Transform root = new GameObject("LevelObjects").transform;

            // Barrel: stands on its box, rolls on its capsule when shot, tints and blinks, explodes and comes back.
            // The capsule is its first collider (the one replaceObj hides), the box comes after it.
            GameObject barrel = ObjAt("Barrel", root, new Vector3(33f, 1f, 0f));
            Barrel br = barrel.AddComponent<Barrel>();
            br.capsColl = barrel.AddComponent<CapsuleCollider>();
            br.capsColl.enabled = false;
            br.boxColl = barrel.AddComponent<BoxCollider>();
            br.boxColl.size = new Vector3(1f, 2f, 1f);
            Rigidbody brb = barrel.AddComponent<Rigidbody>();
            brb.mass = 20f;
            brb.drag = 2f;
            barrel.AddComponent<AudioSource>().clip = Clip("barrel_hit");
            barrel.audio.playOnAwake = false;
            ObjMesh("BarrelMesh", barrel.transform, barrel.transform.position).sharedMaterial =
                new Material(Shader.Find("Diffuse")) { name = "Barrel", color = new Color(0.3f, 0.5f, 0.3f) };
            br.respawnSec = 4f;
            br.endColor = Color.red;
            br.blinkColor = Color.yellow;

            ObjCrate(root, 46f);

            // Vase: breaks into 2-4 pieces with dust and its break sound.
            GameObject vase = ObjBox("Vase", root, new Vector3(54f, 1f, 0f), new Vector3(0.8f, 2f, 0.8f), false);
            vase.AddComponent<MeshRenderer>();
            anyGetDamage vd = vase.AddComponent<anyGetDamage>();
            vd.health = 30f;
            vd.audioClips = new[] { Clip("vase_hit"), Clip("vase_break") };
            GameObject piece = Engine.Prefab("VasePiece");
            piece.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
            piece.AddComponent<Rigidbody>().mass = 1f;
            vd.spawnPiece = piece.AddComponent<MeshRenderer>();
            vd.minSpawnCount = 2;
            vd.maxSpawnCount = 4;
            vd.partSys = Engine.Prefab("VaseDust").AddComponent<ParticleSystem>();

            // Doors: a touch door, a manual one (up opens it) and the remote one the fusebox opens.
            ObjDoor("DoorTouch", root, 58f, true, false);
            ObjDoor("DoorManual", root, 64f, false, false);
            GameObject remote = ObjDoor("DoorRemote", root, 124f, false, true);
            ObjDoor("DoorOpen", root, 107.5f, true, false).GetComponent<SnapDoor>().isOpen = true;

            // Water pool pushing bodies up; the Buoy floats in it on a rope from its anchor.
            ObjBox("Water", root, new Vector3(70f, 1f, -1f), new Vector3(4f, 2f, 8f), true).AddComponent<anyWaterFloat>().force = new Vector3(0f, 14f, 0f);
            GameObject buoy = ObjBox("Buoy", root, new Vector3(70f, 0.5f, -3f), Vector3.one, false);
            Rigidbody buoyBody = buoy.AddComponent<Rigidbody>();
            buoyBody.drag = 2f;
            buoy.AddComponent<MeshRenderer>();
            buoy.AddComponent<LineRenderer>();
            buoy.AddComponent<anyLineRen>().lineBase = ObjAt("BuoyAnchor", root, new Vector3(70f, 5f, -3f)).transform;

            // Fusebox: body, tube and LEDs; wire markers lead from it over the floor to the remote door.
            GameObject fuse = ObjBox("Fusebox", root, new Vector3(75f, 1.7f, 0f), new Vector3(0.6f, 1f, 0.6f), false);
            Fusebox fb = fuse.AddComponent<Fusebox>();
            fb.bodyMesh = ObjMesh("Body", fuse.transform, fuse.transform.position);
            fb.tubeMesh = ObjMesh("Tube", fuse.transform, new Vector3(75f, 2.3f, 0f));
            fb.led1 = ObjMesh("Led1", fuse.transform, new Vector3(74.85f, 2f, -0.3f));
            fb.led2 = ObjMesh("Led2", fuse.transform, new Vector3(75.15f, 2f, -0.3f));
            fb.wireMat = new Material(Shader.Find("Diffuse")) { name = "Wire", color = Color.yellow };
            fb.wireOffMat = new Material(Shader.Find("Diffuse")) { name = "WireOff", color = Color.gray };
            fb.receiver = remote.transform;
            GameObject wire = ObjAt("Wire", fuse.transform, new Vector3(75f, 1.7f, 0f));
            wire.AddComponent<LineRenderer>().sharedMaterial = fb.wireMat;
            foreach (Vector3 p in new[] { new Vector3(75f, 9f, 0.5f), new Vector3(123f, 9f, 0.5f), new Vector3(123f, 3.6f, 0.5f) })
            {
                GameObject m = ObjAt("WirePoint", wire.transform, p);
                m.AddComponent<MeshRenderer>();
                m.AddComponent<LineRenderer>().sharedMaterial = fb.wireMat;
            }

            // Rain high above the floor: emission and volume ramp up from 2 s to 8 s into the level.
            GameObject rain = ObjAt("Rain", root, new Vector3(78f, 14f, 0f));
            TimedRain tr = rain.AddComponent<TimedRain>();
            tr.partSys = ObjAt("RainDrops", rain.transform, rain.transform.position).AddComponent<ParticleSystem>();
            tr.partSys.emissionRate = 800f;
            tr.rainSnd = rain.AddComponent<AudioSource>();
            tr.rainSnd.clip = Clip("rain");
            tr.rainSnd.loop = true;
            tr.rainSnd.playOnAwake = false;
            tr.timeStart = 2f;
            tr.increaseDurationSec = 6f;

            // Lift between the floor (y 0) and the ledge (y 6); its origin rests 1.1 above the floor it serves.
            // The doors come first: each keeps its closed z from its own Start, which must run before the lift opens one.
            Transform[] doors = { ObjLiftDoor("LiftDoor0", root, new Vector3(82f, 1.5f, 0f), 0),
                ObjLiftDoor("LiftDoor1", root, new Vector3(85f, 7.5f, 0f), 1) };
            GameObject lift = ObjBox("Lift", root, new Vector3(83.5f, 1.1f, 0f), new Vector3(2.6f, 3.6f, 4f), true);
            lift.GetComponent<BoxCollider>().center = new Vector3(0f, 0.7f, 0f);
            Rigidbody lrb = lift.AddComponent<Rigidbody>();
            lrb.isKinematic = true;
            lrb.interpolation = RigidbodyInterpolation.Interpolate;
            GameObject plat = ObjBox("Platform", lift.transform, new Vector3(83.5f, -0.1f, 0f), new Vector3(3f, 0.2f, 4f), false);
            plat.AddComponent<MeshRenderer>();
            Transform wp = ObjAt("Waypoints", lift.transform, lift.transform.position).transform;
            ObjAt("Floor0", wp, new Vector3(83.5f, 0f, 0f));
            ObjAt("Floor1", wp, new Vector3(83.5f, 6f, 0f));
            Lift3D l3 = lift.AddComponent<Lift3D>();
            l3.speed = 10f;
            l3.audioClips = new[] { Clip("lift_open"), Clip("lift_close"), Clip("lift_motor") };
            l3.doors = doors;
            GameObject ledge = ObjBox("Ledge", root, new Vector3(90f, 5.9f, 0f), new Vector3(10f, 0.2f, 10f), false);
            ledge.layer = 10;
            ledge.tag = "Ground";
            ObjSwitch("SwitchLiftDown", root, new Vector3(80f, 1.45f, 0f), lift, 0f);
            ObjSwitch("SwitchLiftUp", root, new Vector3(86.5f, 7.45f, 0f), lift, 1f);

            // Hook hanging over the floor, its rope to HookTop; it lifts a player up to the ledge height and beyond.
            GameObject hook = ObjBox("Hook", root, new Vector3(99f, 3.2f, 0f), new Vector3(1f, 1f, 4f), true);
            Rigidbody hrb = hook.AddComponent<Rigidbody>();
            hrb.useGravity = false;
            hook.AddComponent<MeshRenderer>();
            hook.AddComponent<LineRenderer>();
            hook.AddComponent<AudioSource>().clip = Clip("hook_winch");
            hook.audio.playOnAwake = false;
            hook.AddComponent<Hook>().lineBase = ObjAt("HookTop", root, new Vector3(99f, 13f, 0f)).transform;

            // Warp at the ledge's end down to the floor; a pair of warp doors between the floor and the ledge.
            ObjBox("Warp", root, new Vector3(94.5f, 7.5f, 0f), new Vector3(1f, 3f, 4f), true).AddComponent<Warp>().warpGoal = new Vector2(102f, 1.5f);
            Warpdoor wa = ObjBox("WarpdoorA", root, new Vector3(104f, 1.45f, 0f), new Vector3(1.5f, 2.9f, 4f), true).AddComponent<Warpdoor>();
            Warpdoor wb = ObjBox("WarpdoorB", root, new Vector3(89.5f, 7.45f, 0f), new Vector3(1.5f, 2.9f, 4f), true).AddComponent<Warpdoor>();
            wa.goalDoor = wb.transform;
            wb.goalDoor = wa.transform;
            wa.delay = wb.delay = 1f;

            // Ambient pieces off the walking plane: a fan, a wheel, a scrolling sign, a fading flare, a blinking item.
            ObjMesh("Fan", root, new Vector3(106f, 5f, 3f)).gameObject.AddComponent<MC_AutoRotate>().rotation = new Vector3(0f, 0f, 180f);
            GameObject wheel = ObjMesh("Wheel", root, new Vector3(108f, 5f, 3f)).gameObject;
            Rigidbody wrb = wheel.AddComponent<Rigidbody>();
            wrb.isKinematic = true;
            wrb.useGravity = false;
            wheel.AddComponent<AnyRotate>().direction = new Vector3(0f, 0f, -90f);
            MeshRenderer sign = ObjMesh("ScrollSign", root, new Vector3(104f, 5f, 4f));
            sign.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "Sign", mainTexture = new Texture2D(64, 16) { name = "SignText" } };
            anyScrollTexture st = sign.gameObject.AddComponent<anyScrollTexture>();
            st.myRenderer = sign;
            st.direction = new Vector2(0.5f, 0f);
            GameObject flare = ObjAt("Flare", root, new Vector3(100f, 5f, -3f));
            Light fl = flare.AddComponent<Light>();
            fl.range = 10f;
            fl.intensity = 2f;
            flare.AddComponent<LightOut>().lifetime = 4f;
            ObjMesh("BlinkItem", root, new Vector3(106f, 0.5f, -3f)).gameObject.AddComponent<BlinkDestroy>();

            // Gap between two ledges; a gas bottle that clangs when it lands, a crate that comes back when lost.
            foreach (float x in new[] { 112f, 119f })
            {
                GameObject g = ObjBox(x < 115f ? "GapLedgeL" : "GapLedgeR", root, new Vector3(x, 0.75f, 0f), new Vector3(4f, 1.5f, 10f), false);
                g.layer = 10;
                g.tag = "Ground";
            }
            ObjBox("Gap", root, new Vector3(115.5f, 0.3f, 0f), new Vector3(3f, 0.6f, 10f), true).AddComponent<gapKill>();
            GameObject bottle = ObjBox("GasBottle", root, new Vector3(113.5f, 2.5f, 0f), new Vector3(0.6f, 2f, 0.6f), false);
            bottle.AddComponent<Rigidbody>().mass = 50f;
            bottle.AddComponent<MeshRenderer>();
            bottle.AddComponent<AudioSource>().clip = Clip("bottle_clang");
            bottle.audio.playOnAwake = false;
            bottle.AddComponent<anyHitSound>();
            GameObject lost = ObjBox("CrateRespawn", root, new Vector3(117.5f, 2.5f, 0f), new Vector3(1f, 2f, 1f), false);
            lost.AddComponent<Rigidbody>().mass = 10f;
            lost.AddComponent<MeshRenderer>();
            anyGetDamage ld = lost.AddComponent<anyGetDamage>();
            ld.health = 1000f;
            ld.respawnSec = 3f;
            ld.audioClips = new[] { Clip("crate_hit"), Clip("crate_break") };
        }

        // CrateExplode: a crate on the floor at x that explodes and reappears at its place.
        static void ObjCrate(Transform parent, float x)
        {
            BoxExplode crate = ObjBox("CrateExplode", parent, new Vector3(x, 1f, 0f), new Vector3(1.5f, 2f, 1.5f), false).AddComponent<BoxExplode>();
            crate.gameObject.AddComponent<MeshRenderer>();
            crate.ammoPos = new Vector2[0];
            crate.respawnSec = 4f;
        }

        // A swing door: trigger around it (SnapDoor) and the leaf, a kinematic body hinged at z 1.6, closed at yaw 90.
        static GameObject ObjDoor(string name, Transform parent, float x, bool touch, bool remote)
        {
            GameObject door = ObjBox(name, parent, new Vector3(x, 1.75f, 0f), new Vector3(4f, 3.5f, 4f), true);
            GameObject leaf = ObjBox("Leaf", door.transform, new Vector3(x, 0f, 1.6f), new Vector3(2.6f, 3.2f, 0.2f), false);
            leaf.GetComponent<BoxCollider>().center = new Vector3(1.3f, 1.6f, 0f);
            leaf.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            leaf.AddComponent<MeshRenderer>();
            SnapDoor sd = door.AddComponent<SnapDoor>();
            sd.doorRigid = leaf.AddComponent<Rigidbody>();
            sd.doorRigid.isKinematic = true;
            sd.touchTriggered = touch;
            sd.remoteCtrl = remote;
            sd.audioClips = new[] { Clip(name + "_open"), Clip(name + "_close") };
            return door;
        }

        static Transform ObjLiftDoor(string name, Transform parent, Vector3 pos, int floor)
        {
            GameObject d = ObjBox(name, parent, pos, new Vector3(0.2f, 3f, 2f), false);
            d.AddComponent<MeshRenderer>();
            d.AddComponent<LiftDoor>().floor = floor;
            return d.transform;
        }

        static void ObjSwitch(string name, Transform parent, Vector3 pos, GameObject receiver, float floor)
        {
            GameObject s = ObjBox(name, parent, pos, new Vector3(1f, 2.9f, 4f), true);
            s.AddComponent<MeshRenderer>();
            s.AddComponent<AudioSource>().clip = Clip("switch_click");
            s.audio.playOnAwake = false;
            anySwitch sw = s.AddComponent<anySwitch>();
            sw.receivers = new[] { receiver };
            sw.optionalFloat = floor;
        }

        static GameObject ObjAt(string name, Transform parent, Vector3 pos)
        {
            GameObject g = new GameObject(name);
            g.transform.parent = parent;
            g.transform.position = pos;
            return g;
        }

        static GameObject ObjBox(string name, Transform parent, Vector3 pos, Vector3 size, bool trigger)
        {
            GameObject g = ObjAt(name, parent, pos);
            BoxCollider bc = g.AddComponent<BoxCollider>();
            bc.size = size;
            bc.isTrigger = trigger;
            return g;
        }

        static MeshRenderer ObjMesh(string name, Transform parent, Vector3 pos)
        {
            return ObjAt(name, parent, pos).AddComponent<MeshRenderer>();
        }

    }
}
