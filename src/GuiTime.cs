/*
 * Shows MainGame.gameTime as m:ss every frame. A gameTime of 0 at Start keeps the infinity label
 * for the whole match, and negative values leave the last text in place.
 */
using UnityEngine;

public class GuiTime : MonoBehaviour 
{    
	private MainGame mainScript;
    public UnityEngine.UI.Text txtOutput;
	private float minutes, seconds;
    private string secondOutput;
    private bool timeInfinite;
		
	void Start () 
	{
		mainScript = GameObject.Find("_MainScript").GetComponent<MainGame>();
		timeInfinite = mainScript.gameTime== 0 ? true : false;
        txtOutput.text = "Time ∞";
	}
	void Update () 
	{
		if(!timeInfinite)
		{
			int timeToShow = mainScript.gameTime;
			if(timeToShow > -1)
			{
				// Integer division runs before Round, so 125 becomes 2 minutes and 5 seconds,
				// shown as "2:05".
				minutes = Mathf.Round(timeToShow/60); seconds = (timeToShow)%60; secondOutput = string.Empty;
				if(seconds < 10) secondOutput = "0";
				secondOutput += seconds.ToString();
				txtOutput.text = "Time " + minutes+":"+secondOutput;
			}
		}
	}
	
}
