/*
 * Fades rain in after a delay. From timeStart seconds after Start until increaseDurationSec later,
 * the particle emission and the sound volume rise with the square of the elapsed fraction.
 */
using UnityEngine;
using System.Collections;

public class TimedRain : MonoBehaviour {

    public ParticleSystem partSys;
    private float timeSoFar;
    public float timeStart = 5f;
    public float increaseDurationSec = 180f;
    private float timeFullRain;
    private float EmissRateFull = 1000f;
    private bool isBusy;
    public float pauseSec = 3f;
    public AudioSource rainSnd;
    private float globVol;

    // Use this for initialization
    void Start()
    {
        timeFullRain = increaseDurationSec + timeStart;
        timeSoFar = Time.time;
		// The rate set in the editor becomes the full rate, and the rain starts from zero.
		EmissRateFull = partSys.emissionRate;
		partSys.emissionRate = 0.0f;
		if (GameObject.Find("_MainScript") != null){
			globVol = GameObject.Find ("_MainScript").GetComponent<MainGame>().volSnd;
		}
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > (timeSoFar + timeStart) && Time.time < (timeSoFar + timeFullRain) ){
			if (rainSnd.isPlaying == false){
				rainSnd.Play();
			}
			// Example: with timeStart 5 and a 180 s ramp, 95 s after Start multI is 0.5, so
			// emission is a quarter of full.
			float multI = (Time.time-timeStart-timeSoFar)/(timeFullRain-timeStart);
			print (multI+" / Sec. remain: "+(timeFullRain-Time.time));
			if (!isBusy){partSys.emissionRate = (EmissRateFull * (multI*multI));}
			rainSnd.volume = ((multI*multI) * globVol);
        }
    }

	IEnumerator unbusy() {
        yield return new WaitForSeconds(pauseSec);
		isBusy = false;
	}

    float nfmod(float a, float b)
    {
        // Modulo whose result follows the sign of b: nfmod(-1, 3) gives 2.
        return (a - b * Mathf.Floor(a / b));
    }

}
