using UnityEngine;

/// <summary>
/// Holds the muzzle flash and light for another script to use; it has no behaviour of its own.
/// </summary>
public class ExtraGun : MonoBehaviour {
 public ParticleEmitter muzzleFlash;
 public Light muzzleLight;
 // Use this for initialization
 void Start () {

 }
 
 // Update is called once per frame
 void Update () {
  
 }
}
