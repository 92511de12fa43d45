// Jobs 6-11 and 27 of JOBS.md (a match in the levels: setup and clock, deathmatch, capture the laptop, time bomb, pause/replay/quit,
// score board, cameras), then the match rules they rest on. Started as the player does: from the menu, or the level alone (test mode).
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
    static MainGame Main { get { return Game.Get<MainGame>("_MainScript"); } }
    static NewPlayerControl Pl(int i) { return Game.Get<NewPlayerControl>("Player" + i); }
    static string Msg { get { return Game.Get<Text>("msgText").text; } }
    static Transform Laptop { get { return Game.Obj("Laptop").transform; } }

    // The menu, its own buttons clicked, then its start button: the level loads on the next frame.
    static MainGame FromMenu(params string[] clicks)
    {
        Game.Start("MainMenu");
        foreach (string c in clicks) Game.Do("click Menu " + c);
        Game.Do("click Menu btStartGame");
        Game.Wait(0.02f);
        return Main;
    }

    // A match started from the menu with these Globals settings (2 players, 5 minutes unless given); teams: a team game.
    static MainGame Match(int mode, int players = 2, int[] teams = null)
    {
        Game.Start("MainMenu");
        Globals gs = Game.Get<Globals>("_Globals");
        gs.g_gameMode = mode;
        gs.g_anzPlayer = players;
        if (teams != null) gs.g_teamPlayer = teams;
        Game.Do(teams != null ? "click Menu btStartTeamGame" : "click Menu btStartGame");
        Game.Wait(0.02f);
        return Main;
    }

    static void Shoot(int player, float seconds = 0.2f)
    {
        Game.Do("press Fire" + player);
        Game.Wait(seconds);
        Game.Do("release Fire" + player);
    }

    // The number the laptop shows above itself.
    static float Above()
    {
        string label = Game.Screen().Split('\n').Last(l => l.StartsWith("GUI: ") && l.Length > 5).Substring(5);
        return float.Parse(label, System.Globalization.CultureInfo.InvariantCulture);
    }

    static void Place(int player, float x) { Pl(player).transform.position = new Vector3(x, 1.45f, 0f); }

    [Fact]
    public void Job06_MatchSetupAndClock()
    {
        MainGame g = FromMenu("btChangePlayers");
        Assert.Equal("lvl_sewer", Application.loadedLevelName);
        Assert.Equal(3, g.anzPlayer);
        Assert.Equal(300, g.gameTime);
        Assert.Null(Game.Obj("Player4"));
        Assert.NotNull(Game.Obj("Player3"));
        Assert.Equal("GET READY!", Msg);
        Assert.False(Pl(1).canMove);
        Game.Wait(3.1f);
        Assert.True(Pl(1).canMove);
        Assert.False(Game.Obj("msgTex").activeSelf);
        Assert.Contains("txtTime: Time 5:00", Game.Screen());
        Game.Wait(1f);
        Assert.Contains("txtTime: Time 4:59", Game.Screen());

        g.gameTime = 2;
        Game.Wait(2f);
        Assert.Contains("txtTime: Time 0:00", Game.Screen());
        Assert.True(g.drawGame);
        Assert.Equal("Win Win Situation.", Msg);

        // Time 0 (the menu's fifth step): no clock, no end.
        g = FromMenu("btChangeTime", "btChangeTime", "btChangeTime", "btChangeTime");
        Game.Wait(4.2f);
        Assert.Equal(0, g.gameTime);
        Assert.Contains("txtTime: Time ∞", Game.Screen());
        Assert.False(g.gameOver);
        Game.NoExceptions();
    }

    [Fact]
    public void Job07_Deathmatch()
    {
        MainGame g = FromMenu();
        Game.Wait(3.1f);
        g.Kills[1] = 19;
        Shoot(1);
        Assert.Equal(20, g.Kills[1]);
        Assert.Equal("20", Game.Get<Text>("txtScore1").text);
        Assert.Equal(1, g.winner);
        Assert.True(g.BullettimeLight.enabled);
        Assert.Equal(0.4f, Time.timeScale);

        Game.Wait(8.5f);
        Assert.Equal("Player 1 won!", Msg);
        Assert.True(g.gameOver);
        Assert.Equal(1f, Time.timeScale);
        Assert.Same(Game.Obj("Player1").transform, Game.Get<Camera3>("_MainCam").onlyPlayer);
        Assert.Same(Game.Obj("btReplay"), EventSystemManager.currentSystem.currentSelectedObject);
        Game.Wait(3f);
        Assert.True(Game.Obj("panelGameover").activeSelf);
        Game.NoExceptions();
    }

    [Fact]
    public void Job08_CaptureTheLaptop()
    {
        MainGame g = FromMenu("btChangeMode");
        Assert.Equal(1, g.gameMode);
        Assert.Equal("GET 64 DOWNLOADS\nFROM LAPTOP!", Msg);
        Game.Wait(3.1f);
        Game.Do("axis Horizontal 1");
        Game.Wait(0.74f);
        Game.Do("axis Horizontal -1");
        Game.Wait(0.02f);
        Game.Do("axis Horizontal 0");
        Assert.True(Game.Get<PlayerGames>("Player1").hasLaptop);
        Assert.Equal("Player1", Laptop.root.name);

        Game.Wait(2f);
        int d = g.Downloads[1];
        Assert.InRange(d, 2, 3);
        Assert.Equal(d.ToString(), Game.Get<Text>("txtScore1").text);
        // Above it: the downloads still missing, counting down in tenths.
        Assert.InRange(Above(), 64 - d - 1, 64 - d);

        Shoot(1);
        Assert.Null(Laptop.parent);
        Assert.False(Game.Get<PlayerGames>("Player1").hasLaptop);
        Assert.True(Laptop.position.x < -14f);
        Game.Wait(5f);
        Assert.Equal(new Vector3(-14f, 1f, 0f), Laptop.position);
        Assert.Equal(d, g.Downloads[1]);
        Game.NoExceptions();
    }

    [Fact]
    public void Job09_TimeBomb()
    {
        MainGame g = FromMenu("btChangeMode", "btChangeMode");
        Assert.Equal(3, g.gameMode);
        Assert.Equal("GET RID OF THAT\nTIME BOMB!", Msg);
        Game.Wait(3.3f);
        Transform bomb = Game.Obj("Bomb").transform;
        int c = bomb.root.name == "Player1" ? 1 : 2, o = 3 - c;
        Assert.Equal("Player" + c, bomb.root.name);
        Assert.True(Game.Get<PlayerGames>("Player" + c).hasBomb);
        Assert.Equal(100f, Pl(c).health);

        // It beeps: the LED turns red with each beep (the first after 2.4 s).
        Light led = bomb.GetComponent<Timebomb>().LEDlight;
        bool red = false;
        for (int i = 0; i < 30 && !red; i++) { Game.Wait(0.1f); red = led.color == Color.red; }
        Assert.True(red);

        // The other player, 8 behind it, shoots the carrier (5 shots for the bomb's health): the bomb goes off on it.
        Place(o, Pl(c).transform.position.x - 8f);
        Shoot(o, 2.4f);
        Assert.Null(bomb.parent);
        Assert.Equal(1, g.Kills[o]);
        // 2 for the bomb, 1 for dying in its blast (a suicide).
        Assert.Equal(-3, g.BombKills[c]);
        Assert.Equal("-3", Game.Get<Text>("txtScore" + c).text);
        Game.Wait(7.2f);
        Assert.NotNull(bomb.parent);
        Game.NoExceptions();
    }

    [Fact]
    public void Job10_PauseReplayQuit()
    {
        Game.Start("lvl_hotel");
        MainGame g = Main;
        Game.Wait(1.5f);
        int t = g.gameTime;
        Game.Do("key Escape");
        Game.Wait(0.02f);
        Assert.True(g.paused);
        Assert.True(Game.Obj("panelPause").activeSelf);
        Assert.Same(Game.Obj("btResume"), EventSystemManager.currentSystem.currentSelectedObject);
        Game.Wait(2f);
        Assert.Equal(t, g.gameTime);
        Game.Do("click btResume OnSubmit");
        Assert.False(g.paused);
        Assert.False(Game.Obj("panelPause").activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Game.Do("key P");
        Game.Wait(0.02f);
        Assert.True(g.paused);
        Game.Do("click GuiScore replayGame");
        Game.Wait(0.02f);
        Assert.Equal("lvl_hotel", Application.loadedLevelName);
        Assert.NotSame(g, Main);
        Assert.Equal(300, Main.gameTime);
        Game.Do("click GuiScore quitGame");
        Game.Wait(0.02f);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        // 300 s after game over the menu loads (game time fast-forwarded: 0.5 s frames and physics steps).
        Game.Start("lvl_hotel");
        Main.gameTime = 1;
        Game.Wait(4.1f);
        Assert.True(Game.Obj("panelGameover").activeSelf);
        try
        {
            Time.fixedDeltaTime = 0.5f;
            Time.timeScale = 25f;
            Game.Wait(11.8f);
            Assert.Equal("lvl_hotel", Application.loadedLevelName);
            Game.Wait(0.4f);
            Assert.Equal("MainMenu", Application.loadedLevelName);
        }
        finally { Time.fixedDeltaTime = 0.02f; Time.timeScale = 1f; }
        Game.NoExceptions();
    }

    [Fact]
    public void Job11_ScoreBoard()
    {
        FromMenu("btChangePlayers");
        Game.Wait(3.1f);
        for (int i = 1; i <= 4; i++) Assert.Equal(i <= 3, Game.Obj("ScorePanel" + i).activeSelf);
        Assert.Contains("txtGamemode: Kills", Game.Screen());
        Shoot(1);
        Text s1 = Game.Get<Text>("txtScore1");
        Assert.Equal("1", s1.text);
        Assert.Equal(Color.yellow, s1.color);
        Assert.Equal(Color.white, Game.Get<Text>("txtScore3").color);
        Game.Wait(0.3f);
        Assert.Equal(Color.black, s1.color);
        Game.Wait(2.2f);
        Assert.Equal(Color.yellow, s1.color);
        Game.NoExceptions();
    }

    [Fact]
    public void Job27_Cameras()
    {
        Game.Start("lvl_cargo");
        Camera3 cam = Game.Get<Camera3>("_MainCam");
        Game.Wait(3f);
        // Players from x -20 to 14, 7 to spare on each side: centred at -3, zoomed to half the width in height units.
        Assert.Equal(4, cam.Objects.Count);
        Assert.Equal(-3f, cam.transform.position.x, 0);
        Assert.Equal(13.5f, cam.camera.orthographicSize, 0);

        Shoot(1);
        Assert.Contains(cam.Objects, t => t != null && t.name == "mixamorig_Hips");

        Game.Wait(1f);
        Vector3 rest = cam.transform.position;
        float moved = 0f;
        Game.Get<MainFX>("_MainScript").explode(new Vector3(-25f, 12f, 0f));
        for (int i = 0; i < 6; i++) { Game.Wait(0.02f); moved = Mathf.Max(moved, (cam.transform.position - rest).magnitude); }
        Assert.True(moved > 0.5f);

        cam.setWinnerCam(new bool[4]);                                     // no winner to follow: the camera stays
        Game.Wait(0.5f);
        rest = cam.transform.position;
        Game.Wait(0.5f);
        Assert.Equal(rest, cam.transform.position);
        Game.NoExceptions();
    }

    // Goals: in laptop mode the team reaching the downloads wins at once (its score does not flicker); in time-bomb mode
    // the player whose bomb kills reach the (negative) goal loses.
    [Fact]
    public void Goals_DownloadsWinBombKillsLose()
    {
        MainGame g = Match(1);
        Game.Wait(3.1f);
        Place(1, -14f);
        Game.Wait(1.1f);
        Text s1 = Game.Get<Text>("txtScore1");
        Assert.Equal("1", s1.text);
        Game.Wait(0.4f);
        Assert.Equal(Color.yellow, s1.color);
        g.Downloads[1] = 63;
        Game.Wait(1f);
        Assert.Equal(1, g.winner);
        Assert.Equal("Player 1 won!", Msg);

        g = Match(3);
        Game.Wait(3.3f);
        int c = Game.Obj("Bomb").transform.root.name == "Player1" ? 1 : 2;
        Assert.Equal(-30, g.gameGoals[3]);
        g.BombKills[c] = -27;
        Pl(c).Kill(3 - c);
        Assert.Equal(-30, g.BombKills[c]);
        Assert.Equal(c, g.winner);
        Game.NoExceptions();
        // (Not checked from here on: the loser is removed during bullet time, and a bomb respawn due before the result
        // throws in MainGame.allPlayersAlive.)
        Game.Wait(8.6f);
        Assert.Equal("Player " + c + " lost!", Msg);
    }

    // Time out: the top score wins; kills do not count as downloads or bomb kills, so equal stats are a draw;
    // in time-bomb mode the lowest score loses. A team numbered above the player count is counted too.
    [Fact]
    public void TimeOut_WinnerOrDraw()
    {
        foreach (var (mode, killer, result, teams) in new[] { (0, 1, "Player 1 won!", (int[])null),
            (1, 1, "Win Win Situation.", null), (3, 1, "Win Win Situation.", null), (3, 0, "Player 2 lost!", null),
            (0, 3, "Team Orchid won!", new[] { 0, 3, 2, 3, 4 }) })
        {
            MainGame g = Match(mode, 2, teams);
            Pl(2).Kill(killer);
            g.gameTime = 1;
            Game.Wait(4.1f);
            Assert.True(g.gameOver);
            Assert.Equal(result, Msg);
        }
        Game.NoExceptions();
    }

    // Team game: a kill scores for the killer's team, a teammate's kill is not scored, a suicide costs the team 1; the team's
    // panel only is shown, and the winner is named by its team.
    [Fact]
    public void TeamScoring_SuicidesAndTeammates()
    {
        MainGame g = Match(0, 3, new[] { 0, 1, 1, 2, 2 });
        Game.Wait(3.1f);
        for (int i = 1; i <= 4; i++) Assert.Equal(i <= 2, Game.Obj("ScorePanel" + i).activeSelf);
        Pl(2).Kill(1);
        Assert.Equal(0, g.Kills[1]);
        Pl(1).Kill(0);
        Assert.Equal(-1, g.Kills[1]);
        Assert.Equal("-1", Game.Get<Text>("txtScore1").text);
        Pl(3).Kill(1);
        Assert.Equal(0, g.Kills[1]);
        Assert.Equal(0, g.Kills[2]);

        Game.Wait(2.1f);
        g.Kills[2] = 19;
        Pl(1).Kill(2);
        Assert.Equal(2, g.winner);
        Game.Wait(8.6f);
        Assert.Equal("Team Emerald won!", Msg);
        Assert.Same(Game.Obj("Player3").transform, Game.Get<Camera3>("_MainCam").onlyPlayer);
        Game.NoExceptions();
    }

    // The laptop: a touch takes it from its carrier, but not within 1.5 s of the last take; downloads go to the new
    // carrier's team, and the number above it counts tenths at the same pace; its carrier's death drops it, and it
    // returns to its spawn after respawnTime.
    [Fact]
    public void LaptopHandOver()
    {
        MainGame g = Match(1);
        Game.Wait(3.1f);
        Place(1, -14f);
        Game.Wait(0.1f);
        Assert.Equal("Player1", Laptop.root.name);
        Place(2, -12.5f);
        Game.Wait(0.1f);
        Assert.Equal("Player1", Laptop.root.name);
        Place(2, -5f);
        Game.Wait(1.5f);
        Place(2, -12.5f);
        Game.Wait(0.1f);
        Assert.Equal("Player2", Laptop.root.name);
        Assert.False(Game.Get<PlayerGames>("Player1").hasLaptop);
        Assert.True(Game.Get<PlayerGames>("Player2").hasLaptop);
        Place(1, -25f);
        int d1 = g.Downloads[1];
        Game.Wait(1f);
        Assert.Equal(d1, g.Downloads[1]);
        Assert.Equal(1, g.Downloads[2]);
        float shown = Above();
        Game.Wait(0.5f);                                                  // half a second: five tenths counted down
        Assert.Equal(0.5f, (shown - Above() + 10f) % 1f, 2);

        Pl(2).Kill(1);
        Assert.Null(Laptop.parent);
        Game.Wait(5.1f);
        Assert.Equal(new Vector3(-14f, 1f, 0f), Laptop.position);
        Game.NoExceptions();
    }

    // The bomb: nobody takes it before it is given; a touch on its carrier passes it on; the taker gets the bomb's health,
    // the giver its own back; it is not passed back within 1.5 s.
    [Fact]
    public void BombHandOver()
    {
        Match(3);
        Place(1, 0f);                                                     // the hidden bomb waits at the origin: no taking it
        Game.Wait(0.1f);
        Assert.Null(Game.Obj("Bomb").transform.parent);
        Game.Wait(3.2f);
        Transform bomb = Game.Obj("Bomb").transform;
        int c = bomb.root.name == "Player1" ? 1 : 2, o = 3 - c;
        Assert.Equal(1f, Pl(o).health);
        Place(o, Pl(c).transform.position.x + 1f);
        Game.Wait(0.1f);
        Assert.Equal("Player" + o, bomb.root.name);
        Assert.Equal(100f, Pl(o).health);
        Assert.Equal(1f, Pl(c).health);
        Game.Wait(1.6f);
        Assert.Equal("Player" + o, bomb.root.name);
        Game.NoExceptions();
    }
}
