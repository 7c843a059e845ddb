/*
 * Fetches the current time from a web endpoint once at startup and keeps it in curTime.
 */
using UnityEngine;
using System.Collections;
using System;
public class csTimer : MonoBehaviour {

	public TimeSpan span;

	private DateTime curTime;
	private float minusFactor;
	public float MinusFactor
	{
		get{return minusFactor;}
		set{minusFactor = value;}
	}
	/// <summary>
	/// The response is read as space-separated fields: the first is the date as day/month/year, the
	/// second is skipped, and the third is the time as h:m:s.
	/// </summary>
	private const string url = "http://time.example/time-on-server.php";
	private static csTimer inst;
	public static csTimer Inst
	{
		get{
			return inst;
		}
	}

	// Use this for initialization
	void Awake () {
		inst = this;
	}
	void Start () {
		ReadTime ();
	}
	
	public void ReadTime()
	{
		StartCoroutine (GetData ());
	}
	IEnumerator GetData()
	{
		WWW www = new WWW (url);
		// Waits until the download finishes or reports an error. On an error curTime stays unset.
		while (!www.isDone  && string.IsNullOrEmpty(www.error) ) {
			yield return null;
		}
		if(string.IsNullOrEmpty(www.error))
		{
			TripTime (www.text);
		}
		
	}
	void TripTime(string t)
	{
		string[] fields = t.Split (' ');
		string date = fields [0];
		string time = fields [2];
		string[] dateParts = date.Split ('/');
		int year = int.Parse (dateParts [2]);
		int month = int.Parse (dateParts [1]);
		int day = int.Parse (dateParts [0]);

		string[] timeParts = time.Split (':');
		int hour = int.Parse (timeParts [0]);
		int minute = int.Parse (timeParts [1]);
		int second = int.Parse (timeParts [2]);
		curTime = new DateTime (year,month,day,hour,minute,second);

		// Saves the fetched time as the first play time, but only on the first launch.
		if(csData.Inst.NumberOfLaunch ==1)
		{
			csData.Inst.Set (csWords.FIRST_PLAY_TIME, curTime.Year+":"+curTime.Month+":"+curTime.Day+":"+curTime.Hour+":"+curTime.Minute+":"+curTime.Second );
		}

	}


	public DateTime GetCurrentTime()
	{
		// Gives the fetched time plus the seconds since minusFactor: with Time.time 100 and
		// minusFactor 40, it adds 60 seconds.
		float timeGone = Time.time - minusFactor;

		return curTime.AddSeconds (timeGone);

	}
}
