// Jobs 1-5 (splash, menu settings, navigation, news panel, starting a game) and the menu's rules, driven like the player program.
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The helpers below look objects up by name on each call, so after any level load they read
/// whatever the current scene holds rather than objects from an earlier one.
/// </summary>
public class MenuTests
{
    static string Label(string name) { return Game.Get<Text>(name).text; }
    /// <summary>
    /// Job05 reads G again after LoadLevel and uses Assert.Same to check that the very same Globals
    /// instance is still in use back in the menu.
    /// </summary>
    static Globals G { get { return Game.Get<Globals>("_Globals"); } }
    /// <summary>
    /// Both conditions must hold: a canvas whose object is active but whose Canvas component is
    /// disabled, or the reverse, counts as not shown.
    /// </summary>
    static bool Shown(string canvas) { return Game.Obj(canvas).activeInHierarchy && Game.Get<Canvas>(canvas).enabled; }

    // MainMenu with its LoadXML pointed at a news file holding these entries (after id, version and flag: size 12, date, title T, body B, link).
    static void MenuWithNews(string version, string flag, params string[] menuUrls)
    {
        // A fixed name in the temp folder, so each call overwrites the last file; Game.cs turns
        // test parallelization off, so no two tests write it at once.
        string path = Path.Combine(Path.GetTempPath(), "menutests_update.xml");
        // Eight fixed entries come before the menu addresses, so three addresses make eleven
        // entries and two make ten, the two cases NewsFileRules contrasts (replaced versus kept).
        string items = "<i>0</i><v>" + version + "</v><f>" + flag + "</f><s>12</s><d>x</d><t>T</t><b>B</b><l>http://l.example/</l>";
        foreach (string u in menuUrls) items += "<u>" + u + "</u>";
        File.WriteAllText(path, "<n><item>" + items + "</item></n>");
        // The address is set only around this Game.Start and cleared in finally, so a failed start
        // cannot leave later scene loads reading this file.
        Scenes.NewsAddress = path;
        try { Game.Start("MainMenu"); }
        finally { Scenes.NewsAddress = null; }
    }

    [Fact]
    public void Job01_SplashScreen()
    {
        Game.Start("splash");
        Image img = Game.Get<Image>("SplashImage");
        Game.Wait(1f);
        // After 1 s the splash image's alpha is near half, and after 2.5 s it is still below 0.99;
        // by 3.1 s in all the scene has moved on to MainMenu.
        Assert.InRange(img.color.a, 0.4f, 0.6f);
        Game.Wait(1.5f);
        Assert.InRange(img.color.a, 0.6f, 0.99f);
        Assert.Equal("splash", Application.loadedLevelName);
        Game.Wait(0.6f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Game.NoExceptions();

        Game.Start("splash");
        // Pressing Jump1 cuts the wait short: two 0.02 s frames are enough for the menu to load.
        Game.Do("press Jump1");
        Game.Wait(0.04f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void Job02_MenuSettings()
    {
        Game.Start("MainMenu");
        Game.Do("click Menu openMenu 0");
        Game.Do("click Menu btChangePlayers");
        Game.Do("click Menu btChangeLevel");
        Game.Do("click Menu btChangeMode");
        Game.Do("click Menu btChangeTime");
        Game.Do("click Menu btChangeObjective");
        string screen = Game.Screen();
        // Each button was clicked once from its default: 2 to 3 players, sewer to hotel,
        // deathmatch to laptop mode, 5 to 10 minutes, and the laptop objective from 64 to 96.
        Assert.Contains("txtBtAnzPlayer: 3 PLAYERS", screen);
        Assert.Contains("txtBtLevel: Level: Hotel", screen);
        Assert.Contains("txtBtMode: Mode: Capture the Laptop", screen);
        Assert.Contains("txtBtTime: Time: 10 Minutes", screen);
        Assert.Contains("txtBtObjective: Objective: 96 Bytes", screen);
        // With 3 players the third slot shows its image and the fourth shows its alternate image
        // instead.
        Assert.True(Game.Get<Image>("p3img").enabled && !Game.Get<Image>("p4img").enabled && Game.Get<Image>("p4alt").enabled);
        Assert.Equal(1, G.g_gameMode);

        // The number after these commands selects the player or setting the click applies to.
        Game.Do("click Menu btChangePlayerTeam 1");
        Game.Do("click Menu btChangeCtrlSens 2");
        Game.Do("click Menu btChangeCtrlFlipY 3");
        Game.Do("click Menu checkAnySettings 3");
        Game.Do("click Menu checkAnySettings 4");
        Game.Do("click Menu setAntiSpawnKill");
        Assert.Equal("E", Label("txtBtPlayerTeam1"));
        Assert.Equal("Player 2: 110%", Label("txtBtSensitivity2"));
        Assert.True(G.g_ctrl_flipY[3]);
        // checkAnySettings 3 and 4 step sound and music; each label moves with the matching
        // AudioSource volume (sound on _Globals, music on Menu), so 60% reads as 0.6.
        Assert.Equal("Sound 60%", Label("txtVolSnd"));
        Assert.Equal(0.6f, Game.Get<AudioSource>("_Globals").volume, 3);
        Assert.Equal("Music 60%", Label("txtVolMusic"));
        Assert.Equal(0.6f, Game.Get<AudioSource>("Menu").volume, 3);
        // One click from the 1 s default (see Job03) gives 1.5 s; MenuValuesWrapAround's eight
        // clicks to 5 s fit the same 0.5 s step: 1 + 8 × 0.5 = 5.
        Assert.Equal("1.5 Seconds invincible after kill", Label("txtBtTweaksSpawnkill"));

        // The toggles are flipped directly, and the checkAnySettings clicks that follow copy their
        // states into Globals.
        foreach (string t in new[] { "checkFrdlyFire", "checkVoices", "checkSpawnSnd", "checkGun2", "checkSecWeapon1" }) Game.Do("toggle " + t);
        for (int i = 0; i < 3; i++) Game.Do("click Menu checkAnySettings " + i);
        // The argument is "list,index": 0,1 reads the second gun's toggle and 1,0 the first
        // secondary weapon's, both switched off just above; the untouched third gun stays on.
        Game.Do("click Menu btChangeAmmoboxObj 0,1");
        Game.Do("click Menu btChangeAmmoboxObj 1,0");
        Assert.True(G.g_modeFriendlyFire && G.g_setVoices && G.g_setSpawnSnd);
        Assert.False(G.ammobox_guns[1] || G.ammobox_secWeapons[0]);
        Assert.True(G.ammobox_guns[2] && G.ammobox_objects[0]);
        Game.NoExceptions();
    }

    [Fact]
    public void Job03_MenuNavigation()
    {
        Game.Start("MainMenu");
        Assert.True(Shown("cvsStart"));
        Assert.False(Shown("cvsMultiplayer"));
        // On entry the start canvas is up and the multiplayer button holds the selection.
        Assert.Equal("btMultiplayer", EventSystemManager.currentSystem.currentSelectedObject.name);

        Game.Do("click Menu openMenu 0");
        Game.Do("click Menu openMenu 1");
        Assert.True(Shown("cvsTeams"));
        Assert.False(Shown("cvsStart") || Shown("cvsMultiplayer"));
        Assert.Equal("btTeamP1", EventSystemManager.currentSystem.currentSelectedObject.name);
        // While the teams canvas replaces the multiplayer one, its player-count label is missing
        // from the screen listing.
        Assert.DoesNotContain("txtBtAnzPlayer", Game.Screen());

        Game.Do("click Menu openMenu 0");
        // Alpha0 opens the tweaks canvas from the multiplayer one and a second press goes back;
        // 0.04 s lets the key's frame be handled.
        Game.Do("key Alpha0");
        Game.Wait(0.04f);
        Assert.True(Shown("cvsTweaks"));
        Assert.Contains("txtBtTweaksSpawnkill: 1 Seconds invincible after kill", Game.Screen());
        Game.Do("key Alpha0");
        Game.Wait(0.04f);
        Assert.True(Shown("cvsMultiplayer") && !Shown("cvsTweaks"));
        Assert.Equal("btPlayers", EventSystemManager.currentSystem.currentSelectedObject.name);

        Game.Do("click Menu linkSocialMedia facebook");
        // The link argument chooses an entry of the menu's urls; this one opens the second.
        Assert.Contains("OpenURL: " + Game.Get<MainMenu>("Menu").urls[1], Game.Log());
        Game.Do("click Menu quitGame");
        Assert.True(Engine.QuitRequested);
        Game.NoExceptions();
    }

    [Fact]
    public void Job04_NewsPanel()
    {
        Game.Start("MainMenu");
        string screen = Game.Screen();
        Assert.Contains("txtInfoTitle: Version 0.2 is out", screen);
        Assert.Contains("txtInfoCopy: New arenas and modes are waiting.", screen);
        // With no news file set, the menu's own news shows, at font size 16.
        Assert.Equal(16, Game.Get<Text>("txtInfoCopy").fontSize);
        Transform panel = Game.Obj("cvsInfo").transform;
        // The panel starts beyond x 850 and within 6.2 s has slid in to rest at 600.
        Assert.True(panel.position.x > 850f);
        Game.Wait(6.2f);
        Assert.Equal(600f, panel.position.x, 3);

        Game.Do("click Menu linkSocialMedia twitter");
        Game.Do("click Menu openLink");
        Assert.Contains("OpenURL: http://www.twitter.com/examplestudio_news", Game.Log());
        Assert.Contains("OpenURL: http://www.studio.example/news/update-0.2/", Game.Log());
        Game.NoExceptions();
    }

    [Fact]
    public void Job05_StartAGame()
    {
        Game.Start("MainMenu");
        Globals g = G;
        Game.Do("click Menu openMenu 0");
        Game.Do("click Menu btChangeLevel");
        Game.Do("click Menu btStartTeamGame");
        // The loading canvas appears at once on the click; the level itself is loaded only after
        // the following frames.
        Assert.True(Shown("cvsLoading"));
        Game.Wait(0.04f);
        Assert.Equal("lvl_hotel", Application.loadedLevelName);
        Assert.Same(g, G);
        Assert.True(g.g_isTeamGame && g.lastGameMultiplayer);

        // A match changes the goals (laptop downloads kept aside, bomb goal negative); back in the menu they are undone.
        g.g_goalDLs = 128; g.g_gameGoals[1] = 32; g.g_gameGoals[3] = -30;
        // Loading the menu directly still undoes the match's goals: the laptop goal comes back
        // from g_goalDLs (32 becomes 128), the bomb goal turns positive (-30 becomes 30), and 20
        // and 10 stay as they were.
        Application.LoadLevel("MainMenu");
        Game.Wait(0.04f);
        // Coming back to the menu leaves only a single Globals in the scene, the one carried over
        // from before.
        Assert.Single(Object.FindObjectsOfType(typeof(Globals)));
        Assert.Same(g, G);
        Assert.Equal(new[] { 20, 128, 10, 30 }, g.g_gameGoals);
        Assert.True(Shown("cvsMultiplayer"));
        // The level chosen before the match is kept on the button.
        Assert.Equal("Level: Hotel", Label("txtBtLevel"));

        Game.Do("click Menu btStartGame");
        Game.Wait(0.04f);
        Assert.Equal("lvl_hotel", Application.loadedLevelName);
        // A plain start clears the team flag set by the team start above.
        Assert.False(g.g_isTeamGame);
        Application.LoadLevel("MainMenu");
        Game.Wait(0.04f);
        Game.Do("click Menu btStart1PGame");
        Game.Wait(0.04f);
        Assert.Equal("01start", Application.loadedLevelName);
        // The one-player start loads its own first level and marks the last game as not
        // multiplayer.
        Assert.False(g.lastGameMultiplayer);
        Application.LoadLevel("MainMenu");
        Game.Wait(0.04f);
        // After a one-player game the menu comes back on the start canvas, not the multiplayer one
        // as after a match.
        Assert.True(Shown("cvsStart"));
    }

    [Fact]
    public void MenuValuesWrapAround()
    {
        Game.Start("MainMenu");
        Game.Do("click Menu openMenu 0");
        for (int i = 0; i < 3; i++) Game.Do("click Menu btChangePlayers");
        // Three clicks return to 2 players, so the count cycles 2, 3, 4; the third slot then shows
        // its alternate image.
        Assert.Equal("2 PLAYERS", Label("txtBtAnzPlayer"));
        Assert.True(!Game.Get<Image>("p3img").enabled && Game.Get<Image>("p3alt").enabled);
        for (int i = 0; i < 3; i++) Game.Do("click Menu btChangeLevel");
        Assert.Equal("Level: The Sewer", Label("txtBtLevel"));
        Game.Do("click Menu btChangeMode");
        Game.Do("click Menu btChangeMode");
        Assert.Equal("Mode: Time Bomb", Label("txtBtMode"));
        // Switching mode resets the objective to that mode's own first value: 30 bomb kills.
        Assert.Equal("Objective: 30 Bombkills", Label("txtBtObjective"));
        for (int i = 0; i < 2; i++) Game.Do("click Menu btChangeObjective");
        Assert.Equal("Objective: 50 Bombkills", Label("txtBtObjective"));
        Game.Do("click Menu btChangeObjective");
        Assert.Equal("Objective: Most Bombkills", Label("txtBtObjective"));
        Game.Do("click Menu btChangeMode");
        // The mode values seen in MatchTests go 0, 1, 3, so the third click comes back to Death
        // Match.
        Assert.Equal("Mode: Death Match", Label("txtBtMode"));
        for (int i = 0; i < 3; i++) Game.Do("click Menu btChangeTime");
        Assert.Equal("Time: 20 Minutes", Label("txtBtTime"));
        Game.Do("click Menu btChangeTime");
        // The fourth time click after the default gives the infinite setting, which the match runs
        // as time 0.
        Assert.Equal("Time: infinite", Label("txtBtTime"));

        for (int i = 0; i < 3; i++) Game.Do("click Menu btChangePlayerTeam 2");
        Assert.Equal("I", Label("txtBtPlayerTeam2"));
        for (int i = 0; i < 5; i++) Game.Do("click Menu btChangeCtrlSens 1");
        Assert.Equal("Player 1: 40%", Label("txtBtSensitivity1"));
        for (int i = 0; i < 6; i++) Game.Do("click Menu checkAnySettings 4");
        Assert.Equal("Music 0%", Label("txtVolMusic"));
        for (int i = 0; i < 8; i++) Game.Do("click Menu setAntiSpawnKill");
        // Eight clicks from 1 s reach the top value of 5 s; the ninth wraps round to 0.
        Assert.Equal("5 Seconds invincible after kill", Label("txtBtTweaksSpawnkill"));
        Game.Do("click Menu setAntiSpawnKill");
        Assert.Equal("0 Seconds invincible after kill", Label("txtBtTweaksSpawnkill"));

        // The first gun is stored as off whatever its toggle says, and always shown on.
        Game.Do("click Menu btChangeAmmoboxObj 0,0");
        // The 0,0 click stores the first gun as off, and the time click then redraws the menu to
        // show its toggle.
        Assert.False(G.ammobox_guns[0]);
        Game.Do("click Menu btChangeTime");
        Assert.True(Game.Get<Toggle>("checkGun1").isOn);
    }

    [Fact]
    public void NewsFileRules()
    {
        // Same version, flag "1": no panel; http(s) menu addresses replace the menu's, others are skipped.
        MenuWithNews("0.1", "1", "ftp://files.example/", "https://fb.example/", "http://tw.example/");
        // Flag "1" with version 0.1 keeps the panel hidden and its title empty.
        Assert.False(Shown("cvsInfo"));
        Assert.Equal("", Label("txtInfoTitle"));
        string[] urls = Game.Get<MainMenu>("Menu").urls;
        // The ftp address is skipped, so the first entry keeps the menu's own address while the
        // two http(s) ones replace the others.
        Assert.Equal(new[] { "http://www.studio.example/", "https://fb.example/", "http://tw.example/" }, urls);

        // Same version, any other flag: the panel shows.
        MenuWithNews("0.1", "0");
        Assert.True(Shown("cvsInfo"));
        Assert.Contains("txtInfoTitle: T", Game.Screen());
        // The font size comes from the file's size entry, 12 here instead of the default 16.
        Assert.Equal(12, Game.Get<Text>("txtInfoCopy").fontSize);

        // Fewer than 11 entries: the menu keeps its addresses.
        MenuWithNews("0.3", "1", "http://a.example/", "http://b.example/");
        Assert.True(Shown("cvsInfo"));
        Assert.Equal("http://www.studio.example/", Game.Get<MainMenu>("Menu").urls[0]);

        // An address that can't be read: the error is logged and the menu goes on.
        Scenes.NewsAddress = Path.Combine(Path.GetTempPath(), "menutests_missing.xml");
        try { Game.Start("MainMenu"); }
        finally { Scenes.NewsAddress = null; }
        Assert.Contains("menutests_missing.xml", Game.Log());
        Assert.False(Shown("cvsInfo"));
        // After the failure the menu still works: its labels are set and its buttons respond.
        Assert.Contains("txtBtMultiplayer: MULTIPLAYER", Game.Screen());
        Game.Do("click Menu openMenu 0");
        Assert.Equal("2 PLAYERS", Label("txtBtAnzPlayer"));
        Game.NoExceptions();

        // A slow news server: the menu runs on while the file is on its way, and the panel comes with it.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        Task answer = Task.Run(() =>
        {
            using (TcpClient c = server.AcceptTcpClient())
            {
                NetworkStream s = c.GetStream();
                // The request is read once, then the reply is held back 1500 ms, longer than the
                // 1000 ms limit checked below.
                s.Read(new byte[4096], 0, 4096);
                Thread.Sleep(1500);
                byte[] body = Encoding.UTF8.GetBytes("<n><item><i>0</i><v>0.3</v><f>1</f><s>12</s><d>x</d><t>Slow</t><b>B</b><l>http://l.example/</l></item></n>");
                // Content-Length and Connection: close let the client know where the body ends.
                s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                s.Write(body);
            }
        });
        Scenes.NewsAddress = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/update.xml";
        Stopwatch clock = Stopwatch.StartNew();
        try { Game.Start("MainMenu"); }
        finally { Scenes.NewsAddress = null; }
        // Game.Start returns in under a second, so the scene did not block on the 1.5 s reply.
        Assert.True(clock.ElapsedMilliseconds < 1000, "the menu waited for the news");
        Assert.False(Shown("cvsInfo"));
        answer.Wait(5000);
        // Up to 200 rounds of a 10 ms sleep plus one frame give the download time to arrive and be
        // picked up by a frame.
        for (int i = 0; i < 200 && !Shown("cvsInfo"); i++) { Thread.Sleep(10); Game.Wait(0.02f); }
        server.Stop();
        Assert.Contains("txtInfoTitle: Slow", Game.Screen());
        Game.NoExceptions();
    }
}
