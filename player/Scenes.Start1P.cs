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
        // facing away (+x) until the player comes up behind it.
        public static void Start1P()
        {
            Box1P("Floor", new Vector3(15f, -0.5f, 0f), new Vector3(90f, 1f, 10f));
            Box1P("Wall Left", new Vector3(-30.5f, 5f, 0f), new Vector3(1f, 12f, 10f));
            Box1P("Wall Right", new Vector3(60.5f, 5f, 0f), new Vector3(1f, 12f, 10f));

            GameObject es = new GameObject("EventSystem");
            es.AddComponent<EventSystemManager>();

            // _MainScript1P: the stage's rules and explosion effects, with the UI they read.
            GameObject main = new GameObject("_MainScript1P");
            MainGame1P game = main.AddComponent<MainGame1P>();
            MainFX fx = main.AddComponent<MainFX>();
            fx.partExplode = Prefab1P<ParticleSystem>("partExplode");
            fx.partExplodePieces = Prefab1P<ParticleSystem>("partExplodePieces");
            fx.partSmoke = Prefab1P<ParticleSystem>("partSmoke");
            fx.explodeLight = Prefab1P<Light>("explodeLight");
            fx.audioClips = new[] { AudioClip.Create("explosion", 44100, 1, 44100, false) };

            Transform canvas = Ui1P<Canvas>("Canvas1P", main.transform).transform;
            game.msgTex = Ui1P<Image>("msgTex", canvas);
            game.msgText = Ui1P<Text>("msgText", game.msgTex.transform);
            game.msgTex.gameObject.SetActive(false);

            game.panelPause = Ui1P<Image>("panelPause", canvas).rectTransform;
            Ui1P<Text>("txtPause", game.panelPause).text = "PAUSE";
            game.btResume = UiButton1P("btResume", "RESUME", game.panelPause, () => game.stopGame(false));
            UiButton1P("btQuit", "QUIT", game.panelPause, game.quitGame);
            game.panelPause.gameObject.SetActive(false);

            game.panelGameover = Ui1P<Image>("panelGameover", canvas).rectTransform;
            Ui1P<Text>("txtGameover", game.panelGameover).text = "GAME OVER";
            game.btReplay = UiButton1P("btReplay", "REPLAY", game.panelGameover, game.replayGame);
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
        }

        // Solid placeholder architecture: layer Architecture, tag Ground.
        static GameObject Box1P(string name, Vector3 center, Vector3 size)
        {
            GameObject g = new GameObject(name);
            g.transform.position = center;
            g.AddComponent<BoxCollider>().size = size;
            g.layer = 10;
            g.tag = "Ground";
            return g;
        }

        static T Prefab1P<T>(string name) where T : Component
        {
            return Engine.Prefab(name).AddComponent<T>();
        }

        static T Ui1P<T>(string name, Transform parent) where T : Component
        {
            GameObject g = new GameObject(name);
            g.AddComponent<RectTransform>();
            g.transform.parent = parent;
            return g.AddComponent<T>();
        }

        static Button UiButton1P(string name, string label, Transform parent, UnityEngine.Events.UnityAction click)
        {
            Button b = Ui1P<Button>(name, parent);
            b.gameObject.AddComponent<Image>();
            Ui1P<Text>("Text", b.transform).text = label;
            b.onClick.AddListener(click);
            return b;
        }
    }
}
