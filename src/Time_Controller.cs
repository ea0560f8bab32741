/*
 * Logs a message when SaveTime is called; SwitchTime logs every 6.5 seconds without end once it is
 * started as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Time_Controller : MonoBehaviour {

	private bool night;
	[SerializeField] private GameObject[] extraLights;
	

	void Start () {
	
	}
	public void SaveTime(){		
		Debug.Log("TimeSaved");
	}
	IEnumerator SwitchTime(){
		while (true) {
			Debug.Log ("Update Time");
			yield return new WaitForSeconds (6.5f);
		}
	}
	void Update () {
	}
}
