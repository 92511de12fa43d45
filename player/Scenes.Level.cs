// Stand-in of the Unity player: the multiplayer levels lvl_sewer, lvl_hotel and lvl_cargo, one placeholder arena built in code.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        // Floor top at y = 0 from x -28 to 130 (walls at both ends). Main area x -30..20: Player1 at x -20, Player2 -8,
        // Player3 4, Player4 14 (all facing +x); the laptop at x -14; ammo boxes at x -26, -2 and 9; a cover wall behind
        // x -15..-11 (z 1.6..2.6); a low ceiling over x 16..20 (bottom 2.4) to pass ducked or rolling; a barrier over
        // x 25..26 (top 2.4) that ends the start positions' shots along +x and is jumped over. The time bomb appears at
        // the origin. Level objects of jobs 20-26 stand beyond it at x 30..125 (Scenes.LevelObjects).
        public static void Level()
        {
            // The floor in 10-wide tiles: an explosion sends damage along a line to each collider's centre (MainFX.damageObj),
            // so one long floor would draw that line through players far away. The pit at x -30..-28 is left to fall out of.
            LvlBlock("Floor", new Vector3(-24f, -0.5f, 0f), new Vector3(8f, 1f, 10f));
            for (int x = -20; x < 130; x += 10) LvlBlock("Floor", new Vector3(x + 5f, -0.5f, 0f), new Vector3(10f, 1f, 10f));
            LvlBlock("Wall Left", new Vector3(-30.5f, 15f, 0f), new Vector3(1f, 30f, 10f));
            LvlBlock("Wall Right", new Vector3(130.5f, 15f, 0f), new Vector3(1f, 30f, 10f));
            LvlBlock("Cover Wall", new Vector3(-13f, 1.5f, 2.1f), new Vector3(4f, 3f, 1f));
            new GameObject("EventSystem").AddComponent<EventSystemManager>();

            // _MainScript: match rules (test mode values: 4 players, 5 minutes, deathmatch), effects, ammo box keeper.
            GameObject main = new GameObject("_MainScript");
            MainGame game = main.AddComponent<MainGame>();
            MainFX fx = main.AddComponent<MainFX>();
            MainLvlObjects lvl = main.AddComponent<MainLvlObjects>();
            main.AddComponent<AudioSource>().clip = LvlClip("gameover", 3f);
            game.anzPlayer = 4;
            game.gameTime = 300;
            game.gameGoals = new[] { 20, 64, 10, -30 };
            game.teamPlayer = new[] { 0, 1, 2, 3, 4 };
            game.teamColors = new Color32[] { new Color32(0, 0, 0, 255), new Color32(113, 128, 197, 255), new Color32(110, 180, 42, 255),
                new Color32(214, 2, 164, 255), new Color32(148, 105, 50, 255) };
            game.oneShotKiller = true;
            game.volSnd = 0.5f;
            game.announceClips = new AudioClip[7];
            string[] calls = { "welcome", "fight", "2min", "1min", "30sec", "10sec", "gameover" };
            for (int i = 0; i < 7; i++) game.announceClips[i] = LvlClip("announce_" + calls[i], 1f);
            game.musicTrack = LvlClip("level_music", 60f);
            game.prefBomb = LvlBomb();

            fx.partExplode = LvlPrefab<ParticleSystem>("partExplode");
            fx.partExplodePieces = LvlPrefab<ParticleSystem>("partExplodePieces");
            fx.partSmoke = LvlPrefab<ParticleSystem>("partSmoke");
            fx.explodeLight = LvlLightPrefab("explodeLight", 1f);
            fx.audioClips = new[] { LvlClip("explosion", 2f) };

            lvl.mainGame = game;
            lvl.ammoAtOneTime = 2;
            lvl.guns = new[] { true, true, true };
            lvl.secWeapons = new[] { true };
            lvl.objects = new[] { true };

            // UI: splash/result message, pause and game-over panels, score board, clock.
            Transform canvas = LvlUi<Canvas>("Canvas", null).transform;
            game.msgTex = LvlUi<Image>("msgTex", canvas);
            game.msgText = LvlUi<Text>("msgText", game.msgTex.transform);
            game.msgTex.gameObject.SetActive(false);

            GameObject board = LvlUi<Canvas>("GuiScore", canvas).gameObject;
            GuiScore score = board.AddComponent<GuiScore>();
            game.ScoreOutput = score;
            score.txtGamemode = LvlUi<Text>("txtGamemode", board.transform);
            score.txtScorePanels = new RectTransform[5];
            score.txtScoreOutputs = new Text[5];
            for (int i = 1; i <= 4; i++)
            {
                score.txtScorePanels[i] = LvlUi<Image>("ScorePanel" + i, board.transform).rectTransform;
                score.txtScoreOutputs[i] = LvlUi<Text>("txtScore" + i, score.txtScorePanels[i]);
                score.txtScoreOutputs[i].text = "0";
            }
            GuiTime clock = LvlUi<GuiTime>("GuiTime", canvas);
            clock.txtOutput = LvlUi<Text>("txtTime", clock.transform);

            game.panelPause = LvlUi<Image>("panelPause", canvas).rectTransform;
            LvlUi<Text>("txtPause", game.panelPause).text = "PAUSE";
            game.btResume = LvlButton("btResume", "RESUME", game.panelPause, () => score.pauseGame(false));
            LvlButton("btQuit", "QUIT", game.panelPause, score.quitGame);
            game.panelPause.gameObject.SetActive(false);

            game.panelGameover = LvlUi<Image>("panelGameover", canvas).rectTransform;
            LvlUi<Text>("txtGameover", game.panelGameover).text = "GAME OVER";
            game.btReplay = LvlButton("btReplay", "REPLAY", game.panelGameover, score.replayGame);
            LvlButton("btQuitGame", "QUIT", game.panelGameover, score.quitGame);
            game.panelGameover.gameObject.SetActive(false);

            game.BullettimeLight = new GameObject("BullettimeLight").AddComponent<Light>();
            game.BullettimeLight.intensity = 0f;
            game.BullettimeLight.enabled = false;

            // Camera: orthographic; its start size is the widest zoom.
            GameObject cam = new GameObject("_MainCam");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(-3f, 5f, -30f);
            Camera c = cam.AddComponent<Camera>();
            c.orthographic = true;
            c.orthographicSize = 15f;
            cam.AddComponent<Camera3>();
            cam.AddComponent<AudioSource>();

            float[] startX = { 0f, -20f, -8f, 4f, 14f };
            for (int i = 1; i <= 4; i++) Player(i, new Vector3(startX[i], PlayerHalfHeight, 0f));

            // Low ceiling: its bottom 0.95 above a standing player's centre, within the 1.5 head room test of standing up
            // and the standing box (top 1.45), above the ducked box (top 0.45).
            LvlBlock("Low Ceiling", new Vector3(18f, PlayerHalfHeight + 1.45f, 0f), new Vector3(4f, 1f, 10f));
            // Barrier: top at 2.4 (the ceiling's bottom), above the standing gun line (1.65) and the pistol's spread, so shots
            // from the start positions end here; a jump (about 3.3 high), run-up or standing at it, gets over it.
            LvlBlock("Barrier", new Vector3(25.5f, 1.2f, 0f), new Vector3(1f, 2.4f, 10f));

            // Laptop: a kinematic trigger that players pick up by touch.
            GameObject laptop = new GameObject("Laptop");
            laptop.transform.position = new Vector3(-14f, 1f, 0f);
            Laptop lt = laptop.AddComponent<Laptop>();
            BoxCollider lc = laptop.AddComponent<BoxCollider>();
            lc.size = new Vector3(1f, 0.6f, 1f);
            lc.isTrigger = true;
            Rigidbody lr = laptop.AddComponent<Rigidbody>();
            lr.isKinematic = true;
            laptop.AddComponent<MeshRenderer>();
            laptop.AddComponent<AudioSource>().clip = LvlClip("laptop_pickup", 0.5f);
            lt.spawnLight = LvlLightPrefab("laptopSpawnLight", 1f);
            lt.spawnLightColor = Color.green;

            // Ammo boxes: filled from MainLvlObjects' lists, which keeps ammoAtOneTime of them out; their own lists are
            // empty, as an inspector keeps them.
            Transform boxes = new GameObject("BoxesAmmo").transform;
            float[] boxX = { -26f, -2f, 9f };
            for (int i = 0; i < boxX.Length; i++)
            {
                GameObject b = new GameObject("BoxAmmo" + (i + 1));
                b.transform.parent = boxes;
                b.transform.position = new Vector3(boxX[i], 0.5f, 0f);
                BoxCollider bc = b.AddComponent<BoxCollider>();
                bc.isTrigger = true;
                b.AddComponent<MeshRenderer>();
                b.AddComponent<AudioSource>().clip = LvlClip("ammo_pickup", 0.5f);
                BoxAmmo ba = b.AddComponent<BoxAmmo>();
                ba.MainscriptFill = true;
                ba.guns = ba.secWeapons = ba.objects = new bool[0];
                ba.respawnSec = 10f;
                GameObject label = new GameObject("Text");
                label.transform.parent = b.transform;
                label.transform.localPosition = new Vector3(0f, 1f, 0f);
                label.AddComponent<MeshRenderer>();
                ba.textMesh = label.AddComponent<TextMesh>();
            }

            LevelObjects();
        }

        // Time bomb prefab: a trigger reaching 0.5 beyond its carrier's body (so a player touching the carrier takes it),
        // body and LED meshes, LED light, clips (given, passed, beep).
        static GameObject LvlBomb()
        {
            GameObject bomb = Engine.Prefab("Bomb");
            Timebomb tb = bomb.AddComponent<Timebomb>();
            BoxCollider bc = bomb.AddComponent<BoxCollider>();
            bc.size = new Vector3(2f, 2f, 2f);
            bc.isTrigger = true;
            GameObject body = new GameObject("BombBody");
            body.transform.parent = bomb.transform;
            body.AddComponent<MeshRenderer>();
            GameObject led = new GameObject("LED");
            led.transform.parent = bomb.transform;
            tb.LED = led.AddComponent<MeshRenderer>();
            tb.matLEDgreen = new Material(Shader.Find("Diffuse")) { name = "LEDgreen", color = Color.green };
            tb.matLEDred = new Material(Shader.Find("Diffuse")) { name = "LEDred", color = Color.red };
            tb.LED.material = tb.matLEDgreen;
            tb.LEDlight = led.AddComponent<Light>();
            tb.audioClips = new[] { LvlClip("bomb_given", 1f), LvlClip("bomb_passed", 0.5f), LvlClip("bomb_beep", 0.2f) };
            return bomb;
        }

        // Solid placeholder architecture: layer Architecture, tag Ground.
        static GameObject LvlBlock(string name, Vector3 center, Vector3 size)
        {
            GameObject g = new GameObject(name);
            g.transform.position = center;
            g.AddComponent<BoxCollider>().size = size;
            g.AddComponent<MeshRenderer>();
            g.layer = 10;
            g.tag = "Ground";
            return g;
        }

        static AudioClip LvlClip(string name, float seconds) { return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false); }

        static T LvlPrefab<T>(string name) where T : Component { return Engine.Prefab(name).AddComponent<T>(); }

        static Light LvlLightPrefab(string name, float lifetime)
        {
            Light l = LvlPrefab<Light>(name);
            l.gameObject.AddComponent<LightOut>().lifetime = lifetime;
            return l;
        }

        static T LvlUi<T>(string name, Transform parent) where T : Component
        {
            GameObject g = new GameObject(name);
            g.AddComponent<RectTransform>();
            g.transform.parent = parent;
            return g.AddComponent<T>();
        }

        static Button LvlButton(string name, string label, Transform parent, UnityEngine.Events.UnityAction click)
        {
            Button b = LvlUi<Button>(name, parent);
            b.gameObject.AddComponent<Image>();
            LvlUi<Text>("txt" + name, b.transform).text = label;
            b.onClick.AddListener(click);
            return b;
        }
    }
}
