/*
 * Builds the score HUD from MainGame's player count, team mapping and game mode, showing only the
 * panels of teams in use. Each setScore call writes scores 1 to 4, marks a single leader in yellow
 * and flickers changed scores in modes that allow it. The pause, quit and replay buttons are
 * forwarded to MainGame.
 */
using System.Collections;
using UnityEngine;

public class GuiScore : MonoBehaviour 
{    
	public Transform scoreNameOutput;
	public Font scoreFont;
	public RectTransform[] txtScorePanels;
    public UnityEngine.UI.Text[] txtScoreOutputs;
    public UnityEngine.UI.Text txtGamemode;
	private MainGame mainScript;
	private GUIText scoreNameGUI;
	private GUIStyle[] plColorTxtStyles;
	private Color[] plTxtColors;
	
	private int[] MyScores, OldScores;
	private string[] modeName;
	private bool[] modeFlicker;
	private int anzPlayer, gameMode;
	
	void Start() 
	{
		// Indices 1 to 4 hold players 1 to 4, matching the loops in setScore.
		MyScores = new int[5];	OldScores = new int[5];		plColorTxtStyles = new GUIStyle[5];
		plTxtColors = new Color[]{Color.white,Color.white,Color.white,Color.white,Color.white};
        mainScript = GameObject.Find("_MainScript").GetComponent<MainGame>(); 
		anzPlayer = mainScript.anzPlayer; 
		gameMode = mainScript.gameMode;
		for (int i = 1; i < txtScoreOutputs.Length; i++) 
		{
			txtScorePanels[i].gameObject.SetActive(false);
		}
		for (int i = 1; i <= anzPlayer; i++) 
		{
			// teamPlayer maps each player to a panel index, so teammates share one panel.
			txtScorePanels[mainScript.teamPlayer[i]].gameObject.SetActive(true);
		}
		modeName = new string[]{"Kills","Downloads","Disks","Bombkills"};
		// Both tables are indexed by gameMode, and mode 1 never flickers.
		modeFlicker = new bool[]{ true , false , true , true };
		txtGamemode.text = modeName[gameMode];
	}	
	void Update () 
	{
	}
	public void setScore(int[] Scores,int anzPlayer)
	{
		int topPlayerScore = -9999, topPlayerID = 0;
		MyScores = Scores;
		for (int i = 1; i <= 4; i++) 
		{
			if(topPlayerScore < MyScores[i])
			{
				topPlayerScore = MyScores[i];
				topPlayerID = i;
			}
			else if(topPlayerScore == MyScores[i])
			{
				// A tie at the top clears the leader until a higher score appears. Scores 7, 7, 9
				// end with player 3, while 5, 7, 7, 3 end with none highlighted.
				topPlayerID = 0;
			}
            txtScoreOutputs[i].color = Color.white;
			plTxtColors[i] = Color.white;
			txtScoreOutputs[i].text = MyScores[i].ToString();
		}
		if(topPlayerID != 0)
		{
            txtScoreOutputs[topPlayerID].color = Color.yellow;
			plTxtColors[topPlayerID] = Color.yellow;
		}
		// will be null error exeption wenn MyScore noch nicht geladen wurde. :)
		for (int i = 1; i <= 4; i++)
		{
			// OldScores keeps copied values, so only scores that changed since the last call
			// flicker.
			if(OldScores[i] != MyScores[i] && modeFlicker[gameMode]) StartCoroutine(flickerScore(i));
			OldScores[i] = MyScores[i];
		} 
	}
	private IEnumerator flickerScore(int playerID)
	{
		// Eight steps of 0.3 s alternate black and the stored colour, ending on the stored colour
		// after 2.4 s.
		for (int i = 0; i < 8; i++) 
		{
			yield return new WaitForSeconds(0.3f);
			if(i%2 == 0)
			   txtScoreOutputs[playerID].color = Color.black;
			else
			   txtScoreOutputs[playerID].color = plTxtColors[playerID];
		}
	}
	public void pauseGame(bool makePause)
	{
		mainScript.stopGame(makePause);
	}
	public void quitGame()
	{
		mainScript.quitGame();
	}
	public void replayGame()
	{
		mainScript.replayGame();
	}

}
