// Stand-in of the Unity player: the scenes splash, MainMenu and final, built in code from blank placeholders.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        // Address MainMenu's LoadXML reads: null means the stand-in news file stubs/extradata/update.xml of this repository.
        public static string NewsAddress;

        /// <summary>
        /// The splashscreen component gets the Image under a root Canvas, showing a blank 64x64
        /// placeholder sprite.
        /// </summary>
        public static void Splash()
        {
            GameObject cvs = MenuCanvas(null, "Canvas").gameObject;
            splashscreen s = new GameObject("Splash").AddComponent<splashscreen>();
            s.splashImg = MenuChild(cvs.transform, "SplashImage").AddComponent<Image>();
            s.splashImg.sprite = MenuSprite("studio_logo");
        }

        /// <summary>
        /// Builds the _Globals object with the ammo box choices and click sound, the Menu object
        /// holding MainMenu, LoadXML and the music, the eight submenu canvases with their controls,
        /// the hidden news panel, and finally the EventSystem.
        /// </summary>
        public static void MainMenu()
        {
            GameObject globals = new GameObject("_Globals");
            Globals gs = globals.AddComponent<Globals>();
            // Array lengths match the toggles created below: three guns, one secondary weapon, one
            // object.
            gs.ammobox_guns = new[] { true, true, true };
            gs.ammobox_secWeapons = new[] { true };
            gs.ammobox_objects = new[] { true };
            AudioSource click = globals.AddComponent<AudioSource>();
            // 11025 samples at 44100 Hz make a 0.25 s mono clip.
            click.clip = AudioClip.Create("menu_click", 11025, 1, 44100, false);
            click.playOnAwake = false;

            GameObject menu = new GameObject("Menu");
            MainMenu m = menu.AddComponent<MainMenu>();
            LoadXML news = menu.AddComponent<LoadXML>();
            AudioSource music = menu.AddComponent<AudioSource>();
            // 44100 * 60 samples make 60 s of mono audio, played on a loop.
            music.clip = AudioClip.Create("menu_music", 44100 * 60, 1, 44100, false);
            music.loop = true;
            Transform t = menu.transform;

            Canvas multi = MenuCanvas(t, "cvsMultiplayer"), teams = MenuCanvas(t, "cvsTeams"), boxes = MenuCanvas(t, "cvsAmmoBoxes"),
                controls = MenuCanvas(t, "cvsControls"), options = MenuCanvas(t, "cvsOptions"), tweaks = MenuCanvas(t, "cvsTweaks"),
                loading = MenuCanvas(t, "cvsLoading"), start = MenuCanvas(t, "cvsStart");
            // The order here fixes each submenu's index (0 multiplayer through 7 start), and
            // focusObjs below follows the same order, one object from each canvas.
            m.Submenus = new[] { multi, teams, boxes, controls, options, tweaks, loading, start };
            m.tweaks_menu = tweaks;

            // 0: multiplayer settings
            Transform c = multi.transform;
            // MenuButton gives back the label Text, so these fields hold labels; the Button is
            // reached through the label's parent.
            m.txtBtAnzPlayer = MenuButton(c, "btPlayers", "txtBtAnzPlayer", "");
            m.txtBtLevel = MenuButton(c, "btLevel", "txtBtLevel", "");
            m.txtBtMode = MenuButton(c, "btMode", "txtBtMode", "");
            m.txtBtModeInfo = MenuText(c, "txtBtModeInfo", "");
            m.txtBtTime = MenuButton(c, "btTime", "txtBtTime", "");
            m.txtBtObjective = MenuButton(c, "btObjective", "txtBtObjective", "");
            // Each label name is "txtBt" followed by the button name minus its "bt" prefix; for
            // example, "btStartGame" gets "txtBtStartGame".
            foreach (string[] b in new[] { new[] { "btStartGame", "START" }, new[] { "btStartTeamGame", "START TEAM GAME" }, new[] { "btTeams", "TEAMS" },
                new[] { "btAmmoBoxes", "AMMO BOXES" }, new[] { "btControls", "CONTROLS" }, new[] { "btOptions", "OPTIONS" }, new[] { "btBackMulti", "BACK" } })
                MenuButton(c, b[0], "txtBt" + b[0].Substring(2), b[1]);
            // The icon and empty sprites are kept in this order, and both the player 3 and player
            // 4 slots get an image of each.
            Sprite p = MenuSprite("player_icon"), alt = MenuSprite("player_empty");
            m.multiplayerSprites = new[] { p, alt };
            m.p3img = MenuImage(c, "p3img", p); m.p4img = MenuImage(c, "p4img", p);
            m.p3alt = MenuImage(c, "p3alt", alt); m.p4alt = MenuImage(c, "p4alt", alt);

            // 1: teams, 2: ammo boxes, 3: controls
            m.txtBtPlayerTeam = new Text[4];
            m.btPlayerTeam = new Button[4];
            m.txtBtSensitivity = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                m.txtBtPlayerTeam[i] = MenuButton(teams.transform, "btTeamP" + (i + 1), "txtBtPlayerTeam" + (i + 1), "");
                // The Button sits on the label's parent object, because MenuButton returns the
                // label.
                m.btPlayerTeam[i] = m.txtBtPlayerTeam[i].transform.parent.GetComponent<Button>();
                m.txtBtSensitivity[i] = MenuButton(controls.transform, "btSensP" + (i + 1), "txtBtSensitivity" + (i + 1), "");
            }
            m.checkWeapons = new[] { MenuToggle(boxes.transform, "checkGun1", "PISTOL"), MenuToggle(boxes.transform, "checkGun2", "SHOTGUN"), MenuToggle(boxes.transform, "checkGun3", "SMG") };
            m.checkSecWeapons = new[] { MenuToggle(boxes.transform, "checkSecWeapon1", "GRENADE") };
            m.checkObjects = new[] { MenuToggle(boxes.transform, "checkObject1", "BODY ARMOUR") };

            // 4: options, 5: tweaks, 6: loading, 7: the first screen
            m.checkVoices = MenuToggle(options.transform, "checkVoices", "VOICES");
            m.checkSpawnSnd = MenuToggle(options.transform, "checkSpawnSnd", "SPAWN SOUND");
            m.txtVolSnd = MenuButton(options.transform, "btVolSnd", "txtVolSnd", "");
            m.txtVolMusic = MenuButton(options.transform, "btVolMusic", "txtVolMusic", "");
            m.txtBtTweaksSpawnkill = MenuButton(tweaks.transform, "btSpawnkill", "txtBtTweaksSpawnkill", "");
            m.checkFrdlyFire = MenuToggle(tweaks.transform, "checkFrdlyFire", "FRIENDLY FIRE");
            Text load = MenuText(loading.transform, "txtLoading", "LOADING...");
            Text first = MenuButton(start.transform, "btMultiplayer", "txtBtMultiplayer", "MULTIPLAYER");
            MenuButton(start.transform, "btSinglePlayer", "txtBtSinglePlayer", "SINGLE PLAYER");
            m.btQuit = MenuButton(start.transform, "btQuit", "txtBtQuit", "QUIT").transform.parent.GetComponent<Button>();
            // Entry i is a control on Submenus[i]: btPlayers, the first team button, the pistol
            // toggle, the first sensitivity button, the voices toggle, the spawnkill button, the
            // loading text and the multiplayer button.
            m.focusObjs = new[] { m.txtBtAnzPlayer.transform.parent.gameObject, m.btPlayerTeam[0].gameObject, m.checkWeapons[0].gameObject,
                m.txtBtSensitivity[0].transform.parent.gameObject, m.checkVoices.gameObject, m.txtBtTweaksSpawnkill.transform.parent.gameObject,
                load.gameObject, first.transform.parent.gameObject };

            // The news panel: off until LoadXML shows it, entering from the side.
            Canvas info = MenuCanvas(t, "cvsInfo");
            info.transform.position = new Vector3(600f, 300f, 0f);
            news.cvs_Info = info;
            news.txt_Title = MenuText(info.transform, "txtInfoTitle", "");
            news.txt_Copy = MenuText(info.transform, "txtInfoCopy", "");
            MenuButton(info.transform, "btInfoLink", "txtBtInfoLink", "MORE");
            // The panel is hidden twice over: its Canvas is disabled and its object is made
            // inactive.
            info.enabled = false;
            info.gameObject.SetActive(false);
            // An address set in NewsAddress takes precedence; otherwise the searched file is used,
            // and if neither exists, xmlUrl keeps the value LoadXML already holds.
            string file = NewsAddress ?? NewsFile();
            if (file != null) news.xmlUrl = file;

            new GameObject("EventSystem").AddComponent<EventSystemManager>();
        }

        public static void Final()
        {
            // Final builds only the SinglePayerFinal object and a root Canvas holding a BACK
            // button.
            new GameObject("Final").AddComponent<SinglePayerFinal>();
            MenuButton(MenuCanvas(null, "Canvas").transform, "btBack", "txtBtBack", "BACK");
        }

        // file: URL of stubs/extradata/update.xml, found upwards from the program's folder or the current one.
        static string NewsFile()
        {
            // The program's folder is searched first, then the current directory, each walked up
            // to the drive root; the first update.xml found wins, so a binary deep inside the
            // repository still finds the file at the repository's top.
            foreach (string from in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (DirectoryInfo d = new DirectoryInfo(from); d != null; d = d.Parent)
                {
                    string f = Path.Combine(d.FullName, "stubs", "extradata", "update.xml");
                    if (File.Exists(f)) return new Uri(f).AbsoluteUri;
                }
            // Null tells MainMenu to leave LoadXML's address unchanged.
            return null;
        }

        /// <summary>
        /// A null parent leaves the new object at the root, as the Splash and Final canvases are.
        /// </summary>
        static GameObject MenuChild(Transform parent, string name)
        {
            GameObject g = new GameObject(name);
            g.transform.parent = parent;
            return g;
        }
        static Canvas MenuCanvas(Transform parent, string name) { return MenuChild(parent, name).AddComponent<Canvas>(); }
        /// <summary>
        /// The sprite covers the whole 64x64 texture with its pivot at the centre; the texture
        /// takes the given name.
        /// </summary>
        static Sprite MenuSprite(string name) { return Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f)); }
        static Image MenuImage(Transform parent, string name, Sprite s)
        {
            Image i = MenuChild(parent, name).AddComponent<Image>();
            i.sprite = s;
            return i;
        }
        static Text MenuText(Transform parent, string name, string text)
        {
            Text t = MenuChild(parent, name).AddComponent<Text>();
            t.text = text;
            return t;
        }
        // A button with its Image and its label; gives the label.
        static Text MenuButton(Transform parent, string name, string label, string text)
        {
            GameObject b = MenuChild(parent, name);
            b.AddComponent<Image>();
            b.AddComponent<Button>();
            return MenuText(b.transform, label, text);
        }
        static Toggle MenuToggle(Transform parent, string name, string text)
        {
            GameObject g = MenuChild(parent, name);
            // The label is named "lbl" plus the toggle's name (for example "lblcheckVoices") and
            // is created before the Toggle itself; only the Toggle is returned.
            MenuText(g.transform, "lbl" + name, text);
            return g.AddComponent<Toggle>();
        }
    }
}
