/*
 * Integer codes for the player's states, spaced by ten, with getting up at 35 between rolling and
 * taking cover.
 */
using UnityEngine;

public class PlayerStates
{
	public const int PLAYER_INIT = 0;
	public const int PLAYER_STAND = 10;
	public const int PLAYER_DUCK = 20;
	public const int PLAYER_ROLL = 30;
	public const int PLAYER_GETUP = 35;
	public const int PLAYER_COVER = 40;
	public const int PLAYER_JUMP = 50;
	public const int PLAYER_FALLING = 60;
	public const int PLAYER_HIT = 70;
	public const int PLAYER_DEAD = 80;
}
