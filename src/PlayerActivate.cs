using UnityEngine;

public class PlayerActivate : MonoBehaviour 
{
 // status: 0:disabled, 1:activated, 2:waitForSecondBoulder, 
 //         3:Active and Block, 4:Block, 5:taken 6:inst.-Platform 7:stopFlame 8:dontloadAmmo
 public int activate;
 /// <summary>
 /// The activate status codes are listed in the comment above.
 /// </summary>
 public int activImpulse;

 private NewPlayerControl plCtrl;
}
