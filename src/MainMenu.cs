/*
 * Runs the main menu: buttons cycle settings held in the shared Globals component on the _Globals
 * object, and each change calls updateButtons to rewrite every label and toggle from those
 * settings. openMenu shows one of the Submenus canvases and moves selection focus to that menu's
 * entry in focusObjs. The start buttons write the game type into Globals before loading a scene,
 * and Start reopens the menu matching lastGameMultiplayer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SRandom = System.Random;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

 private Globals gS;

 //1. Main Menu
 public Text txtBtAnzPlayer, txtBtLevel, txtBtMode, txtBtModeInfo, txtBtTime, txtBtObjective;
 public Text[] txtBtPlayerTeam;
 public Button[] btPlayerTeam;
 public Button btQuit;
 [HideInInspector] public string[] urls = {"http://www.studio.example/","http://www.facebook.com/examplestudio/","http://www.twitter.com/examplestudio"};
 public Toggle[] checkWeapons, checkSecWeapons, checkObjects;
 public Canvas[] Submenus;

 public Image p3img, p4img, p3alt, p4alt;
 public Sprite[] multiplayerSprites;
 public GameObject[] focusObjs;

 // 3. Tweaks
 public Text[] txtBtSensitivity;
 public Toggle checkFrdlyFire, checkVoices, checkSpawnSnd;
 public Text txtVolSnd, txtVolMusic;

 // 4. Controls
 static Dictionary<string,int> cg;
 public Canvas tweaks_menu;
 public Text txtBtTweaksSpawnkill;

 // Use this for initialization
 void Start () {
  // Globals must exist in the scene as _Globals; everything below reads and writes it.
  gS = GameObject.Find("_Globals").GetComponent<Globals>();
  gS.resetGoals();

  // Shows the cursor and restores normal time speed when the menu loads.
  UnityEngine.Screen.showCursor = true;
  Time.timeScale = 1.0f;
  updateButtons();

  if( gS.lastGameMultiplayer ) { 
   openMenu(0);
  } else {
   openMenu(7);
  }

  audio.volume = gS.g_volMusic;
 }
 public void btStartGame() { // Multiplayer FFA
  openMenu(6);

  gS.g_isTeamGame = false;
  gS.lastGameMultiplayer = true;
  UnityEngine.Application.LoadLevel( gS.g_lvl_links[ gS.g_level ] );
 }
 public void btStartTeamGame() { // Multiplayer TDM
  openMenu(6);

   gS.g_isTeamGame = true;
   gS.lastGameMultiplayer = true;
   UnityEngine.Application.LoadLevel( gS.g_lvl_links[ gS.g_level ] );
  
 }
 public void btStart1PGame() { // Single Player
  openMenu(6);

  gS.g_isTeamGame = false;
  gS.lastGameMultiplayer = false;
  UnityEngine.Application.LoadLevel( "01start" );
 }
 public void btChangePlayers() {
  // Cycles 2, 3, 4, then back to 2.
  if(gS.g_anzPlayer < 4) { 
   gS.g_anzPlayer++; 
  } else {
   gS.g_anzPlayer = 2; 
  }
  updateButtons();
 }
 public void btChangeLevel() {
  if(gS.g_level < gS.g_lvl_links.Length - 1) { 
   gS.g_level++; 
  } else {
   gS.g_level = 0; 
  }
  updateButtons();
 }
 public void btChangeMode() {
  // g_gameMode is taken from g_ModeOrder, so modes cycle in that list's order rather than by raw
  // index.
  if(gS.g_ModeOrderPoint < gS.g_ModeOrder.Length - 1) { 
   gS.g_ModeOrderPoint++; 
  } else { 
   gS.g_ModeOrderPoint = 0; 
  }

  gS.g_gameMode = gS.g_ModeOrder[gS.g_ModeOrderPoint];

  updateButtons();
 }
 public void btChangeTime() {
  // Cycles 0, 5, 10, 15, 20 minutes; updateButtons shows 0 as infinite.
  if(gS.g_gameTime < 20) { 
   gS.g_gameTime += 5; 
  } else {
   gS.g_gameTime = 0; 
  }
  updateButtons();
 }
 public void btChangeObjective() {
  // Adds the mode's step until the maximum is reached or passed, then wraps to 0, which is
  // labelled Most; e.g. step 5, max 20 gives 0, 5, 10, 15, 20, 0.
  if(gS.g_gameGoals[gS.g_gameMode] < gS.g_gameGoalsMax[gS.g_gameMode]) { 
   gS.g_gameGoals[gS.g_gameMode] += gS.g_gameGoalsSteps[gS.g_gameMode]; 
  } else {
   gS.g_gameGoals[gS.g_gameMode] = 0; 
  }
  updateButtons();
 }
 public void btChangePlayerTeam(int playerID) {
  // Teams cycle 1 to 4; updateButtons shows entries 1 to 4 on buttons 0 to 3, so button i's label
  // reflects entry i+1.
  if(gS.g_teamPlayer[playerID] < 4) { 
   gS.g_teamPlayer[playerID]++; 
  } else {
   gS.g_teamPlayer[playerID] = 1; 
  }
  updateButtons();
 }
 public void btChangeAmmoboxObj(string objType) {
  Toggle[] checkSelectionArr = checkWeapons;
  // objType is "type,index": e.g. "1,3" copies secondary-weapon toggle 3 into
  // ammobox_secWeapons[3]; an unknown type falls back to the guns arrays.
  string[] infoSplitter = objType.Split(',');
  int typeID = int.Parse(infoSplitter[0]);
  int accID = int.Parse(infoSplitter[1]);
  bool[] selArr = gS.ammobox_guns; 
  switch(typeID) {
   case 0: { // Gewehr
    selArr = gS.ammobox_guns;
    checkSelectionArr = checkWeapons;
   } break;
   case 1: { // Nebengewehr
    selArr = gS.ammobox_secWeapons;
    checkSelectionArr = checkSecWeapons;
   } break;
   case 2: { // Objekt
    selArr = gS.ammobox_objects;
    checkSelectionArr = checkObjects;
   } break;
  }

  selArr[accID] = checkSelectionArr[accID].isOn;
  // Reference check on the guns array: gun 0 is never stored as selected, although updateButtons
  // always shows its toggle on.
  if(selArr == gS.ammobox_guns && accID == 0) {
   selArr[accID] = false;
  }

 }
 public void btChangeCtrlFlipY(int playerID) {
  gS.g_ctrl_flipY[playerID] = !gS.g_ctrl_flipY[playerID];
 }
 public void btChangeCtrlSens(int playerID) {
  // Steps from 0.4 by 0.1 up to about 1.4, then wraps to 0.4; labels show it rounded as a
  // percentage, e.g. 0.4 as 40%.
  if(gS.g_ctrl_deadzFact[playerID] < 1.4f) {
   gS.g_ctrl_deadzFact[playerID] += 0.1f;
  } else { 
   gS.g_ctrl_deadzFact[playerID] = 0.4f;
  }
  updateButtons();
 }
 public void checkAnySettings(int checkID) {
  switch(checkID) {
   case 0: { // FrdlyFire
    gS.g_modeFriendlyFire = checkFrdlyFire.isOn;
   } break;
   case 1: { // Voices
    gS.g_setVoices = checkVoices.isOn;
   } break;
   case 2: { // SpawnSnd
    gS.g_setSpawnSnd = checkSpawnSnd.isOn;
   } break;
   case 3: { // sound volume
    // Sound volume steps by 0.1 and wraps to 0 once it reaches 1; the Globals AudioSource then
    // plays at the new volume as a sample.
    if(gS.g_volSound >= 1) {
     gS.g_volSound = 0;
    } else {
     gS.g_volSound += 0.1f;
    }
    GameObject.Find("_Globals").GetComponent<AudioSource>().volume = gS.g_volSound;
    GameObject.Find("_Globals").GetComponent<AudioSource>().Play();

    updateButtons();
   } break;
   case 4: { // music volume 
    if(gS.g_volMusic >= 1) {
     gS.g_volMusic = 0;
    } else {
     gS.g_volMusic += 0.1f;
    }
    // Music plays from this object's own AudioSource, so the change is heard at once.
    audio.volume = gS.g_volMusic;

    updateButtons();
   } break;
  }
 }
 public void quitGame() {
  Application.Quit();
 }
 public void openMenu(int menuNr) {
  // Every canvas is deactivated first so only the requested one stays visible.
  for( int i = 0; i < Submenus.Length; i++	) {
   Submenus[i].gameObject.SetActive(false);
   Submenus[i].enabled = false;
  }
  Submenus[menuNr].gameObject.SetActive(true);
  Submenus[menuNr].enabled = true;

  if(focusObjs.Length >= menuNr) {
   if(menuNr != 0) {
    // Leaving menu 0 remembers its selected element in focusObjs[0], so coming back restores focus
    // where the user was.
    if(EventSystemManager.currentSystem.currentSelectedObject != null && EventSystemManager.currentSystem.currentSelectedObject.transform.IsChildOf(Submenus[0].transform)) {
     focusObjs[0] = EventSystemManager.currentSystem.currentSelectedObject;
    }
   } 
   if(focusObjs.Length > menuNr) {
    setFocus(focusObjs[menuNr]);
   }
  }
 }
 void updateButtons() {
  txtBtAnzPlayer.text = gS.g_anzPlayer + " PLAYERS";
  for( int i = 0; i < 4; i++	) {
   // Team 0 has an empty label; teams 1 to 4 use these letters and the g_teamColors entry at the
   // same index.
   string[] TMstrs = new string[]{ string.Empty, "I", "E", "O", "S" };
   txtBtPlayerTeam[i].text = TMstrs[ gS.g_teamPlayer[i+1] ].ToString();
   btPlayerTeam[i].image.color = gS.g_teamColors[ gS.g_teamPlayer[i+1] ];
  }
  txtBtLevel.text = "Level: " + gS.g_lvl_names[gS.g_level];
  txtBtMode.text = "Mode: " + gS.g_selGameModes[ gS.g_gameMode ];
  txtBtModeInfo.text = gS.g_selGameModesInfo[ gS.g_gameMode ];

  if(gS.g_gameTime > 0) {
   txtBtTime.text = "Time: " + gS.g_gameTime + " Minutes";
  } else {
   txtBtTime.text = "Time: infinite";
  }
  // A goal of 0 is labelled Most.
  string gg = gS.g_gameGoals[ gS.g_gameMode ].ToString();
  if( gS.g_gameGoals[ gS.g_gameMode ] == 0 ) {
   gg = "Most";
  }

  txtBtObjective.text = "Objective: " + gg + " " + gS.g_gameGoalsUnits[ gS.g_gameMode ];

  for( int i = 0; i <= 2; i++	) {
   Toggle[] selArr = checkWeapons;
   bool[] activArr = gS.ammobox_guns; 
   int fct = 0;
   switch(i) {
    case 0: { // Gewehr
     selArr = checkWeapons;
     activArr = gS.ammobox_guns;
    } break;
    case 1: { // Nebengewehr
     selArr = checkSecWeapons;
     activArr = gS.ammobox_secWeapons;
    } break;
    case 2: { // Objekt
     selArr = checkObjects;
     activArr = gS.ammobox_objects;
    } break;
   }

   foreach (Toggle selItem in selArr) {
    selItem.isOn = activArr[fct];
    if(i == 0 && fct == 0) {
     selItem.isOn = true;
    }
    fct++;
   }
  }

  for( int i = 0; i < 4; i++	) {
   // Sensitivity entries are read from index 1, one per player.
   txtBtSensitivity[i].text = "Player " + (i+1) + ": " + Mathf.RoundToInt( gS.g_ctrl_deadzFact[i+1]*100 ) + "%";
  }

  // Toggles/Sliders
  checkFrdlyFire.isOn = gS.g_modeFriendlyFire;
  checkVoices.isOn = gS.g_setVoices;
  checkSpawnSnd.isOn = gS.g_setSpawnSnd;

  txtVolSnd.text = "Sound " + Mathf.RoundToInt(gS.g_volSound*100) + "%";
  txtVolMusic.text = "Music " + Mathf.RoundToInt(gS.g_volMusic*100) + "%";

  // P3, P4
  if( gS.g_anzPlayer < 3 ) {
   p3img.enabled = false;
   p4img.enabled = false;
   p3alt.enabled = true;
   p4alt.enabled = true;
  }
  if( gS.g_anzPlayer == 3 ) {
   p3img.enabled = true;
   p3alt.enabled = false;
   p4img.enabled = false;
   p4alt.enabled = true;
  }
  if( gS.g_anzPlayer == 4 ) {
   p3img.enabled = true;
   p3alt.enabled = false;
   p4img.enabled = true;
   p4alt.enabled = false;
  }

  txtBtTweaksSpawnkill.text = gS.g_setAntiSpawnKill + " Seconds invincible after kill";
 }

 void Update () {
  // Pressing 0 returns to menu 0 while tweaks_menu is active, otherwise opens menu 5.
  if( Input.GetKeyUp( KeyCode.Alpha0 ) ) {
   if( tweaks_menu.gameObject.activeSelf ) {
    openMenu(0);
   } else {
    openMenu(5);
   }
  }
 }
 public void setAntiSpawnKill() {
  // Cycles 0 to 5 seconds in half-second steps, then back to 0.
  if(gS.g_setAntiSpawnKill < 5) {
   gS.g_setAntiSpawnKill += 0.5f;
  } else {
   gS.g_setAntiSpawnKill = 0;
  }

  updateButtons();
 }
 
 public void setFocus(GameObject obj) {
  EventSystemManager.currentSystem.SetSelectedGameObject(obj,null);
 }
 
 public void linkSocialMedia(string goal) {
  string linkTo = string.Empty;
  // urls may have been replaced by LoadXML from the downloaded entries.
  switch(goal) {
   case "bambisite": { 
    linkTo = urls[0];
   } break;
   case "facebook": {
    linkTo = urls[1];
   } break;
   case "twitter": {
    linkTo = urls[2];
   } break;
  }
  Application.OpenURL(linkTo);
 }
}
