// Stand-in of the Unity player: scene "01start", the single player stage, built in code from blank placeholders.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        // Floor top at y = 0 from x -30 to 60 (walls at both ends). Player1 starts at x 0; the exit door to "final"
        // stands behind it at x -12 (stand in it and push up); the enemy nest at x 30 keeps one AI enemy alive,
        // facing away (+x) until the player comes up behind it. Left of the door, at x -25, an exploding crate as in the
        // level (its explosion shakes the camera).
        public static void Start1P()
        {
            // In 10-wide tiles, as in the level: the crate's blast sends damage along a line to each collider's centre.
            for (int x = -30; x < 60; x += 10) LvlBlock("Floor", new Vector3(x + 5f, -0.5f, 0f), new Vector3(10f, 1f, 10f));
            LvlBlock("Wall Left", new Vector3(-30.5f, 5f, 0f), new Vector3(1f, 12f, 10f));
            LvlBlock("Wall Right", new Vector3(60.5f, 5f, 0f), new Vector3(1f, 12f, 10f));

            GameObject es = new GameObject("EventSystem");
            es.AddComponent<EventSystemManager>();

            // _MainScript1P: the stage's rules and explosion effects, with the UI they read.
            GameObject main = new GameObject("_MainScript1P");
            MainGame1P game = main.AddComponent<MainGame1P>();
            MainFX fx = main.AddComponent<MainFX>();
            fx.partExplode = LvlPrefab<ParticleSystem>("partExplode");
            fx.partExplodePieces = LvlPrefab<ParticleSystem>("partExplodePieces");
            fx.partSmoke = LvlPrefab<ParticleSystem>("partSmoke");
            fx.explodeLight = LvlPrefab<Light>("explodeLight");
            fx.audioClips = new[] { AudioClip.Create("explosion", 44100, 1, 44100, false) };

            Transform canvas = LvlUi<Canvas>("Canvas1P", main.transform).transform;
            game.msgTex = LvlUi<Image>("msgTex", canvas);
            game.msgText = LvlUi<Text>("msgText", game.msgTex.transform);
            game.msgTex.gameObject.SetActive(false);

            game.panelPause = LvlUi<Image>("panelPause", canvas).rectTransform;
            LvlUi<Text>("txtPause", game.panelPause).text = "PAUSE";
            game.btResume = LvlButton("btResume", "RESUME", game.panelPause, () => game.stopGame(false));
            LvlButton("btQuit", "QUIT", game.panelPause, game.quitGame);
            game.panelPause.gameObject.SetActive(false);

            game.panelGameover = LvlUi<Image>("panelGameover", canvas).rectTransform;
            LvlUi<Text>("txtGameover", game.panelGameover).text = "GAME OVER";
            game.btReplay = LvlButton("btReplay", "REPLAY", game.panelGameover, game.replayGame);
            game.panelGameover.gameObject.SetActive(false);

            Player(1, new Vector3(0f, 1.5f, 0f));

            GameObject cam = new GameObject("Cam 1P");
            cam.transform.position = new Vector3(5f, 4f, -20f);
            cam.AddComponent<Camera>();
            cam.AddComponent<Cam1P>();

            GameObject nest = new GameObject("EnemyNest");
            nest.transform.position = new Vector3(30f, 1.5f, 0f);
            EnemyNest en = nest.AddComponent<EnemyNest>();
            en.enemy = Enemy().transform;
            en.maxEnemies = 1;
            en.respawnTime = 5f;

            GameObject door = new GameObject("DoorExit");
            door.transform.position = new Vector3(-12f, 1.5f, 0.5f);
            BoxCollider dc = door.AddComponent<BoxCollider>();
            dc.size = new Vector3(2f, 4f, 3f);
            dc.isTrigger = true;
            door.AddComponent<DoorExit>().nextLvl = "final";

            ObjCrate(null, -25f);
        }
    }
}
