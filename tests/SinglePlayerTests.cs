// Jobs 18 and 19 (and the 1P camera of job 27): scene 01start with its AI enemies, exit door and final screen.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SinglePlayerTests
{
    static void Put(string name, float x)
    {
        Transform t = Game.Obj(name).transform;
        t.position = new Vector3(x, t.position.y, 0f);
    }

    [Fact]
    public void Job18_AIEnemies()
    {
        Game.Start("01start");
        Game.Wait(0.1f);
        Transform nest = Game.Obj("EnemyNest").transform;
        Assert.Equal(1, nest.childCount);
        Transform enemy = nest.GetChild(0);
        NewPlayerControl ai = enemy.GetComponent<NewPlayerControl>();
        Assert.Equal(0, ai.PlayerID);
        Assert.Equal("Enemy", enemy.tag);
        Assert.True(enemy.right.x > 0.9f);                       // faces away from Player1

        Put("Player1", 24f);                                     // comes up behind it
        Assert.True(Game.Until(() => enemy.right.x < -0.9f, 0.5f), "enemy did not turn");

        Put("Player1", 4f);                                      // far ahead: it runs up
        Assert.True(Game.Until(() => enemy.position.x < 25f, 4f), "enemy did not run up");
        Assert.True(ai.seesPlayer);
        Game.Do("axis Vertical -1");                             // a ducked player is below its gun line: it ducks
        Assert.True(Game.Until(() => ((BoxCollider)enemy.collider).size.y == 1.9f, 4f), "enemy did not duck");

        Game.Do("axis Vertical 0");
        Game.Do("axis Horizontal 1");                            // turn towards it, then shoot
        Game.Wait(0.1f);
        Game.Do("axis Horizontal 0");
        Game.Do("press Fire1");
        Assert.True(Game.Until(() => enemy == null, 1f), "enemy not killed");
        Game.Do("release Fire1");
        Assert.Equal(0, nest.childCount);
        Assert.Contains(Engine.SceneObjects(), g => g.name.StartsWith("Corpse") && g.layer == 11);

        Assert.True(Game.Until(() => nest.childCount == 1, 8f), "no new enemy");   // respawn after 2 to 7 s
        Game.Wait(7f);
        Assert.Equal(1, nest.childCount);                        // never more than maxEnemies
        Assert.DoesNotContain("Error", Game.Log());
        Game.NoExceptions();
    }

    [Fact]
    public void Job19_SinglePlayerRun()
    {
        Game.Start("MainMenu");
        Game.Do("click Menu btStart1PGame");
        Game.Wait(0.1f);
        Assert.Equal("01start", Application.loadedLevelName);
        MainGame1P main = Game.Get<MainGame1P>("_MainScript1P");
        Assert.Contains("msgText: GET READY!", Game.Screen());
        NewPlayerControl player = Game.Get<NewPlayerControl>("Player1");
        Assert.False(player.canMove);                            // held for the 2 s splash
        Assert.False(player.ismultiplayGame);
        Game.Wait(2.1f);
        Assert.DoesNotContain("GET READY!", Game.Screen());
        Assert.True(player.canMove);

        Game.Do("key Escape");                                   // pause: time stops, the player stays put
        Game.Do("axis Horizontal -1");
        float x = player.transform.position.x;
        Game.Wait(0.5f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("txtPause: PAUSE", Game.Screen());
        Assert.True(Screen.showCursor);
        Assert.Equal(x, player.transform.position.x);
        Game.Do("key P");
        Game.Wait(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(player.transform.position.x < x - 3f);
        Game.Do("axis Horizontal 0");

        Put("Player1", 24f);                                     // behind an enemy: it turns and shoots
        Assert.True(Game.Until(() => player.State == 80, 5f), "player not shot");
        Game.Wait(2.8f);                                         // death: the level reloads after 3 s
        Assert.Same(player, Game.Get<NewPlayerControl>("Player1"));
        Game.Wait(0.4f);
        player = Game.Get<NewPlayerControl>("Player1");
        Assert.True(player.gameObject.activeInHierarchy && player.State != 80);
        Game.Wait(2f);                                           // the reloaded level's splash

        Put("Player1", -12f);                                    // up at the exit door
        Game.Do("axis Vertical 1");
        Game.Wait(0.2f);
        Game.Do("axis Vertical 0");
        Assert.Contains("msgText: STAGE CLEARED!", Game.Screen());
        Assert.False(player.canMove);
        Game.Wait(3.1f);
        Assert.Equal("final", Application.loadedLevelName);

        Game.Do("click Final btBack");                           // final screen back to the menu
        Game.Wait(0.1f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.DoesNotContain("Error", Game.Log());
        Game.NoExceptions();
    }

    // The 1P camera follows the player's height and shakes on explosions, then goes back.
    [Fact]
    public void Cam1P_FollowsHeightAndShakes()
    {
        Game.Start("01start");
        Transform cam = Game.Obj("Cam 1P").transform, player1 = Game.Obj("Player1").transform;
        Vector3 start = cam.position;
        Game.Wait(3f);
        Assert.True(Math.Abs(cam.position.y - player1.position.y) < 0.1f);
        Assert.Equal(start.x, cam.position.x);
        Vector3 rest = cam.position;
        Game.Get<MainFX>("_MainScript1P").explode(new Vector3(-18f, 1f, 0f));   // clear of the player and the crate
        Assert.True(Game.Until(() => cam.position != rest, 0.2f), "no shake");
        Game.Wait(0.5f);
        Assert.Equal(rest.x, cam.position.x);                    // put back where it was
        Game.Wait(2f);
        Assert.True(Math.Abs(cam.position.y - player1.position.y) < 0.1f);
        Game.NoExceptions();
    }
}
