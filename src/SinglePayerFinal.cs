/*
 * Shows the cursor and loads the MainMenu scene when btBack is called.
 */
using UnityEngine;

public class SinglePayerFinal : MonoBehaviour {

 // Use this for initialization
 void Start () {
  UnityEngine.Screen.showCursor = true;
 }

 public void btBack() {
  Application.LoadLevel("MainMenu");	
 }

}
