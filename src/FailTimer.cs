/*
 * Counts the level timer down each frame until the level is marked finished, shows it as minutes
 * and seconds, and shows the wall-clock time. While the timer is at or below zero, every frame
 * shows the failure object and hides the canvas and final checkpoint.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FailTimer : MonoBehaviour
{
    public GameObject FinalCheckPoint;
    public GameObject YouFailed;
    public float timer;
    public bool isFinishedLevel;
    public Text displayText;
    public Text timeText;

    private float oldTimer;
	// Use this for initialization
	public virtual void Start ()
	{
	    oldTimer = timer;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	    if (!isFinishedLevel)
	    {
	        timer -= Time.deltaTime;
	    }
	    if (timer > 0)
	    {
	        string minutes = ((int) timer/60).ToString();
	        string seconds =  ((int)timer).ToString();
	        //If current timer - parseInt(minutes)*60 is lower than 10, if you wish-> you can add 0
	        if (timer-int.Parse(minutes)*60 < 10)
	            seconds ="0"+ ((int) (timer-int.Parse(minutes) *60)).ToString();
	        else
	            seconds = ((int)(timer-int.Parse(minutes) *60)).ToString();

	        displayText.text = minutes + " : " + seconds;
	    }
	    else
	    {
	        WhenTimerEnds();
	    }
	    CurrentTime();
	}

    public virtual void CurrentTime()
    {
        System.DateTime time = System.DateTime.Now;
        int hours = time.Hour;
        int minutes = time.Minute;
        int seconds = time.Second;

        // Parts are not zero-padded, so 9:05:03 shows as 9:5:3.
        timeText.text = "" + hours+":"+minutes+":"+seconds;
    }

    public virtual void WhenTimerEnds()
    {
        YouFailed.SetActive(true);
        var canvas = GameObject.FindWithTag("canvas");
        if (canvas != null)
            canvas.SetActive(false);
        FinalCheckPoint.SetActive(false);
    }
}
