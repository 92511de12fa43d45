// Stand-in of the Unity player: the player character of the levels ("Player1" to "Player4") and the AI enemy prefab,
// built in code from blank placeholders, with what NewPlayerControl, PlayerGames, PlayerTalk and their prefabs read.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        // Player colliders: standing box 1 x 2.9 x 1 around the root, feet 1.45 below it (ducking keeps the feet there).
        public const float PlayerHalfHeight = 1.45f;
        // Rays and bullets skip Ignore Raycast and the corpse layers (9 Corpse, 11 AICorpse).
        static readonly int shotMask = ~(1 << 2 | 1 << 9 | 1 << 11);
        /// <summary>
        /// Five colours, one per indicator material built in Body: index 0 is white and 1 to 4 are
        /// red, blue, green and yellow. Body's loop reads indices 0 to 4, so the array must keep at
        /// least five entries.
        /// </summary>
        static readonly Color[] teamColors = { Color.white, Color.red, Color.blue, Color.green, Color.yellow };

        // Scene object "Player{id}" (id 1-4) standing with its root at position (feet at position.y - 1.45).
        public static GameObject Player(int id, Vector3 position)
        {
            GameObject go = new GameObject("Player" + id);
            go.transform.position = position;
            // Body gives the player tag "Player" and layer 8. PlayerID and teamID both equal id,
            // so Player(2, …) is its own team 2.
            NewPlayerControl pc = Body(go, id, "Player", 8);
            pc.teamID = id;
            // Every player gets all four skins, not just its own: index i holds Skin_P(i+1), so
            // allMaterials[1] is "Skin_P2" whatever id is.
            Texture[] skins = new Texture[4];
            for (int i = 0; i < 4; i++) skins[i] = new Texture2D(64, 64) { name = "Skin_P" + (i + 1) };
            pc.allMaterials = skins;
            return go;
        }

        // Asset prefab of an AI player: PlayerID 0, tag Enemy, its own skin and material (EnemyNest instantiates its transform).
        public static GameObject Enemy()
        {
            GameObject go = Engine.Prefab("Enemy");
            // Body tags the enemy "Enemy" and gives it layer 0 and PlayerID 0, which also picks
            // the white "Team0" colour slot.
            NewPlayerControl pc = Body(go, 0, "Enemy", 0);
            pc.myMaterial = new Texture2D(64, 64) { name = "Skin_Enemy" };
            pc.fedoraColor = new Color(0.2f, 0.2f, 0.2f);
            // This path depends on the names Body gives its children ("Player 1" and then
            // "AdultMaleLowPoly"). If either is renamed, Find returns null and the GetComponent
            // call throws.
            go.transform.Find("Player 1/AdultMaleLowPoly").GetComponent<SkinnedMeshRenderer>().sharedMaterial =
                new Material(Shader.Find("Diffuse")) { name = "Enemy", color = new Color(0.6f, 0.2f, 0.2f) };
            return go;
        }

        /// <summary>
        /// The child copies the parent's layer when it is created, so a caller must set the
        /// parent's layer before adding children. Body and CorpsePrefab both do this.
        /// </summary>
        static GameObject Child(Transform parent, string name, float x, float y, float z = 0f)
        {
            GameObject g = new GameObject(name);
            g.transform.parent = parent;
            g.transform.localPosition = new Vector3(x, y, z);
            g.layer = parent.gameObject.layer;
            return g;
        }

        /// <summary>
        /// A silent mono clip of 22050 samples at 44100 Hz, so its length is 22050 / 44100 = 0.5 s.
        /// </summary>
        static AudioClip Clip(string name) { return AudioClip.Create(name, 22050, 1, 44100, false); }
        /// <summary>
        /// This makes n clips named name_0 to name_(n-1). For example, Clips("Spawn_P1", 2) gives
        /// Spawn_P1_0 and Spawn_P1_1.
        /// </summary>
        static AudioClip[] Clips(string name, int n)
        {
            AudioClip[] c = new AudioClip[n];
            for (int i = 0; i < n; i++) c[i] = Clip(name + "_" + i);
            return c;
        }
        /// <summary>
        /// A one-shot system of 1 s. With the stub's default startLifetime of 5, isPlaying stays
        /// true for 1 + 5 = 6 s after Play.
        /// </summary>
        static ParticleSystem Particles(string name)
        {
            ParticleSystem ps = Engine.Prefab(name).AddComponent<ParticleSystem>();
            ps.loop = false;
            ps.duration = 1f;
            return ps;
        }

        // A gun model: ExtraGun with its muzzle flash and light, the gun's sound.
        static GameObject Gun(GameObject g)
        {
            g.AddComponent<MeshRenderer>();
            g.AddComponent<AudioSource>().clip = Clip(g.name + "Shot");
            // This is the AudioSource added just above. With playOnAwake off, the shot is not
            // heard when the gun is created.
            g.audio.playOnAwake = false;
            ExtraGun eg = g.AddComponent<ExtraGun>();
            // The flash and the light both sit 0.4 in front of the gun's origin along its local z,
            // and both start switched off.
            eg.muzzleFlash = Child(g.transform, "MuzzleFlash", 0f, 0f, 0.4f).AddComponent<ParticleEmitter>();
            eg.muzzleFlash.emit = false;
            eg.muzzleLight = Child(g.transform, "MuzzleLight", 0f, 0f, 0.4f).AddComponent<Light>();
            eg.muzzleLight.enabled = false;
            return g;
        }

        static NewPlayerControl Body(GameObject go, int id, string tag, int layer)
        {
            go.tag = tag;
            // The tag and layer are set before any Child call, so every part of the body inherits
            // layer 8 (player) or 0 (enemy).
            go.layer = layer;
            Transform root = go.transform;
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.mass = 70f;
            rb.interpolation = RigidbodyInterpolation.Interpolate;
            BoxCollider box = go.AddComponent<BoxCollider>();
            // The box is centred on the root and spans 1.45 above and below it, giving 1 x 2.9 x
            // 1.
            box.size = new Vector3(1f, 2 * PlayerHalfHeight, 1f);
            go.AddComponent<AudioSource>().playOnAwake = false;
            Animator anim = go.AddComponent<Animator>();

            // Model "Player 1" with feet at its origin, skin, bones, the right hand holding the pistol, the hat.
            GameObject model = Child(root, "Player 1", 0f, -PlayerHalfHeight);
            Child(model.transform, "AdultMaleLowPoly", 0f, 0f).AddComponent<SkinnedMeshRenderer>();
            // The hips sit 1.0 above the feet and the spine 0.3 above the hips. The hand is at
            // (0.8, 0.35) from the spine: (0.8, 1.65) from the feet, or (0.8, 0.2) from the root.
            Transform hips = Child(Child(model.transform, "Armature", 0f, 0f).transform, "mixamorig_Hips", 0f, 1.0f).transform;
            Transform spine = Child(hips, "mixamorig_Spine", 0f, 0.3f).transform;
            Transform hand = Child(spine, "mixamorig_RightHand", 0.8f, 0.35f).transform;
            GameObject pistol = Gun(Child(hand, "Pistol", 0f, 0f));
            // All parents have no rotation, so turning the pistol 90 degrees about y points its
            // local +z along the root's +x. This puts the muzzle 0.4 to the right of the hand.
            pistol.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
            // The hat sits 2.8 above the feet, which is 1.35 above the root and just under the top
            // of the box at 1.45.
            MeshRenderer hat = Child(Child(model.transform, "Fedora", 0f, 2.8f).transform, "Hat_default", 0f, 0f).AddComponent<MeshRenderer>();
            // The indicator floats 2.2 above the root, 0.75 above the top of the box.
            GameObject indicator = Child(root, "Indicator", 0f, 2.2f);
            Child(indicator.transform, "default", 0f, 0f).AddComponent<MeshRenderer>();

            NewPlayerControl pc = go.AddComponent<NewPlayerControl>();
            pc.PlayerID = id;
            pc.anim = anim;
            pc.Model = model;
            pc.rightHand = hand;
            pc.Gun = pistol;
            // These are the pistol's own flash and light, the same objects its ExtraGun holds, not
            // copies.
            pc.muzzleFlash = pistol.GetComponent<ExtraGun>().muzzleFlash;
            pc.muzzleLight = pistol.GetComponent<ExtraGun>().muzzleLight;
            pc.fedoraMesh = hat;
            pc.maskNoEnemy = shotMask;
            // Each entry is a separate 0.5 s silent clip.
            pc.audioClips = new[] { Clip("Punch"), Clip("Jump"), Clip("Pistol"), Clip("SpawnFunk") };
            // Each call to Body builds a new bullet, corpse, set of guns and grenade, so players
            // never share these prefabs.
            pc.Bullet = BulletPrefab();
            pc.Corpse = CorpsePrefab(id);
            // Three more gun prefabs, each built by Gun with its own flash, light and shot sound.
            pc.ExtraGuns = new[] { Gun(Engine.Prefab("Pistol")), Gun(Engine.Prefab("Shotgun")), Gun(Engine.Prefab("SMG")) };
            pc.secWeapons = new[] { GrenadePrefab() };
            pc.meleeFlash = Particles("MeleeFlash");
            Light spawn = Engine.Prefab("SpawnLight").AddComponent<Light>();
            // An intensity of 4 lies inside the stub Light's 0 to 8 clamp, so it is kept as
            // written.
            spawn.range = 8f;
            spawn.intensity = 4f;
            spawn.gameObject.AddComponent<LightOut>().lifetime = 1f;
            pc.spawnLight = spawn;

            // Indicator 0 is the placeholder above the head; 1-4 are each player's indicator prefab with its "default" mesh.
            pc.indicators = new Transform[5];
            pc.indicators[0] = indicator.transform;
            pc.indicMaterials = new Material[5];
            for (int i = 0; i < 5; i++)
            {
                pc.indicMaterials[i] = new Material(Shader.Find("Diffuse")) { name = "Team" + i, color = teamColors[i] };
                if (i == 0) continue;
                GameObject ind = Engine.Prefab("Indicator" + i);
                Child(ind.transform, "default", 0f, 0f).AddComponent<MeshRenderer>().sharedMaterial = pc.indicMaterials[i];
                pc.indicators[i] = ind.transform;
            }

            PlayerGames pg = go.AddComponent<PlayerGames>();
            pg.handTransf = hand;
            pg.gunTransf = pistol.transform;
            PlayerTalk talk = go.AddComponent<PlayerTalk>();
            talk.voicesOn = true;
            for (int p = 1; p <= 4; p++)
            {
                // The field name is built at run time: p = 3 targets sndSpawn_P3.
                // Type.GetField(string) finds public fields only. If PlayerTalk lacks a public
                // field of that exact name, it returns null and SetValue throws. The loop fills 4
                // kinds x 4 players = 16 arrays, each holding two clips.
                typeof(PlayerTalk).GetField("sndSpawn_P" + p).SetValue(talk, Clips("Spawn_P" + p, 2));
                typeof(PlayerTalk).GetField("sndSpawnSuic_P" + p).SetValue(talk, Clips("SpawnSuic_P" + p, 2));
                typeof(PlayerTalk).GetField("sndFrag_P" + p).SetValue(talk, Clips("Frag_P" + p, 2));
                typeof(PlayerTalk).GetField("sndWin_P" + p).SetValue(talk, Clips("Win_P" + p, 2));
            }
            return pc;
        }

        // A bullet: NewBullet drawing its trail with a LineRenderer, sparks where it hits.
        static GameObject BulletPrefab()
        {
            GameObject b = Engine.Prefab("Bullet");
            // The line has two vertices, so SetPosition may only use indices 0 and 1. The stub
            // logs an error for any other index.
            b.AddComponent<LineRenderer>().SetVertexCount(2);
            NewBullet nb = b.AddComponent<NewBullet>();
            // Both masks are the same shotMask, so bullets skip the same layers whichever mask is
            // used.
            nb.maskNormal = shotMask;
            nb.maskNoEnemy = shotMask;
            nb.partSparks = Particles("Sparks");
            return b;
        }

        // The throwable: held as a kinematic trigger, thrown as a body; explodes 3 s after it is taken in hand.
        static GameObject GrenadePrefab()
        {
            GameObject g = Engine.Prefab("Grenade");
            g.AddComponent<MeshRenderer>();
            Rigidbody rb = g.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.mass = 0.5f;
            rb.drag = 2f;
            SphereCollider sc = g.AddComponent<SphereCollider>();
            sc.radius = 0.15f;
            sc.isTrigger = true;
            anyExplode ex = g.AddComponent<anyExplode>();
            ex.timerSec = 3f;
            ex.destroyThisAfterBoom = true;
            return g;
        }

        // The corpse: RagdollBody (screams) on the root; the hips carry the body's collider, Ragdoll and joints holding the limbs.
        static GameObject CorpsePrefab(int id)
        {
            GameObject c = Engine.Prefab("Corpse");
            // The layer is set before the children are made, so every corpse part is on layer 9,
            // which shotMask skips.
            c.layer = 9;
            c.AddComponent<AudioSource>().playOnAwake = false;
            RagdollBody rbody = c.AddComponent<RagdollBody>();
            rbody.audioClips_P1 = Clips("Scream_P1", 2);
            rbody.audioClips_P2 = Clips("Scream_P2", 2);
            rbody.audioClips_P3 = Clips("Scream_P3", 2);
            rbody.audioClips_P4 = Clips("Scream_P4", 2);
            Child(c.transform, "AdultMaleLowPoly", 0f, 0f).AddComponent<SkinnedMeshRenderer>();
            Child(Child(c.transform, "Fedora", 0f, 2.8f).transform, "Hat_default", 0f, 0f).AddComponent<MeshRenderer>();
            GameObject hips = Child(Child(c.transform, "Armature", 0f, 0f).transform, "mixamorig_Hips", 0f, 1.0f);
            hips.AddComponent<Rigidbody>().mass = 20f;
            BoxCollider hb = hips.AddComponent<BoxCollider>();
            // The hips sit 1.0 above the root and the box is centred 0.05 below them. With a half
            // height of 0.9, it spans 0.05 to 1.85 above the root.
            hb.size = new Vector3(0.8f, 1.8f, 1f);
            hb.center = new Vector3(0f, -0.05f, 0f);
            hips.AddComponent<AudioSource>().clip = Clip("BodyHit");
            hips.GetComponent<AudioSource>().playOnAwake = false;
            hips.AddComponent<Ragdoll>();
            Transform spine1 = Child(Child(hips.transform, "mixamorig_Spine", 0f, 0.3f).transform, "mixamorig_Spine1", 0f, 0.2f).transform;
            // Each bone is placed relative to the one before it: spine 0.3, spine1 0.2, spine2
            // 0.2, neck 0.3 and head 0.2. The head therefore ends 1.2 above the hips.
            Transform head = Child(Child(Child(spine1, "mixamorig_Spine2", 0f, 0.2f).transform, "mixamorig_Neck", 0f, 0.3f).transform, "mixamorig_Head", 0f, 0.2f).transform;
            Transform upLeg = Child(hips.transform, "mixamorig_LeftUpLeg", -0.15f, -0.1f).transform;
            Transform leg = Child(upLeg, "mixamorig_LeftLeg", 0f, -0.45f).transform;
            // All four joints sit on the hips, so each limb hangs from the hips directly, not from
            // its neighbour. The total mass is 20 + 4 x 5 = 40.
            foreach (Transform limb in new[] { spine1, head, upLeg, leg })
            {
                limb.gameObject.AddComponent<Rigidbody>().mass = 5f;
                hips.AddComponent<CharacterJoint>().connectedBody = limb.rigidbody;
            }
            return c;
        }
    }
}
