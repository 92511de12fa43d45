/*
 * Fades a splash image in and out, then loads the main menu after duration seconds or as soon as
 * Jump1 is held.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class splashscreen : MonoBehaviour {

 public Image splashImg;

 private float imgAlpha;
 public float duration = 3.0f;
 private bool dimUp = true;

 void Start () {
  StartCoroutine("waitForMenu");

  if(splashImg != null) {
   splashImg.color = new Color(1f, 1f, 1f, 0f);
  }
 }
 void Update () {
  // Alpha changes by 0.01 per frame, so fade speed follows frame rate; setting 0.9999 below keeps
  // this branch open for the fade-out.
  if(imgAlpha < 1) {
   if(dimUp) {
    imgAlpha += 0.01f;
   }
   if(!dimUp) {
    imgAlpha -= 0.01f;
   }
  }
  splashImg.color = new Color(1f, 1f, 1f, imgAlpha);

  if( Input.GetButton("Jump1") ) { 
   gotoMenu(); 
  }
 }
 IEnumerator waitForMenu() {
  yield return new WaitForSeconds(duration*0.7f);
  imgAlpha = 0.9999f;
  dimUp = false;
  yield return new WaitForSeconds(duration*0.3f);
  gotoMenu();
 }
 public void gotoMenu() {
  StopCoroutine("waitForMenu");
  Application.LoadLevel("MainMenu");
 }
}
