/*
 * Runs a timed level. On start it finds every Tank_Controller in the scene, spawns the active gun
 * from a pool at a marker and shows the target count. The first touch starts level 2's path tweens
 * and asks the GUI to load the level. The clock runs only after StartGame sets gameOn. UPdTanks
 * recounts destroyed tanks; once all are down, Update stops and, a second later, results show, a
 * lower time replaces the stored best and the score is posted.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using DG.Tweening;

public class TimeLevelController : MonoBehaviour 
{
	public static TimeLevelController init;

	[SerializeField] private Tank_Controller[] targets;
	[SerializeField] private ObscuredFloat timer;
	[SerializeField] private Transform gunPosition;
	public byte levelID;

	private bool gameOn;
	private bool touch;
	private bool gameEnded;

	void Awake()
	{
	}

	void Start () 
	{
		init = this;
		targets = FindObjectsOfType<Tank_Controller>();
		Core.playCountAds++;
		int gunL = Core.GetActiveGun();
		// The pool id is the active gun number plus 1000; gun 3 uses pool 1003.
		gunL += 1000;
		GameObject gun = FastPoolManager.GetPool(gunL,null,true)
			.FastInstantiate(null);
		gun.transform.position = gunPosition.position;
		gun.transform.rotation = gunPosition.rotation;
		GUI_Controller.init.UpdateTargets(targets.Length,0);
		GUI_Controller.init.HideControllers(false);
	}
	
	void Update () 
	{
		if(gameEnded)
			return;
		// Until a touch begins, every frame returns here, so the timer cannot count before the
		// level loads.
		if(touch == false)
		{
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					if(levelID == 2)
					{
						DOTweenPath[] plats = 
							FindObjectsOfType<DOTweenPath>();
						foreach(DOTweenPath p in plats)
						{
							p.DOPlay();
						}
					}
					GUI_Controller.init.LoadTimeLevel();
					touch = true;
				}
			}
			return;
		}
		if(gameOn == false)
			return;
		timer += Time.deltaTime;
		GUI_Controller.init.UpdateTimer(timer);
	}

	public void StartGame()
	{
		gameOn = true;
	}

	public void UPdTanks()
	{
		int deathes = 0;
		for(int i = 0; i<targets.Length; i++)
		{
			if(targets[i].death == true)
				deathes += 1;
		}
		GUI_Controller.init.UpdateTargets(targets.Length,deathes);
		// With no tanks found, 0 >= 0 ends the level on the first call.
		if(deathes >= targets.Length)
		{
			gameEnded = true;
			StartCoroutine(ShowEndGameMenu());
		}
	}

	IEnumerator ShowEndGameMenu()
	{
		yield return new WaitForSeconds(1);
		GUI_Controller.init.ShowEndGameMenuTimeLevel(timer);
		// GetFloat gives 0 for a missing key, so 0 means no best time stored yet.
		if(PlayerPrefs.GetFloat("TimeLevel" + levelID) <= 0 || timer < PlayerPrefs.GetFloat("TimeLevel" + levelID))
			PlayerPrefs.SetFloat("TimeLevel" + levelID ,timer);
		string levelName = string.Empty;
		// Any other levelID posts its score under an empty name.
		switch(levelID)
		{
			case 0:
				levelName = "Easy";
				break;
			case 1:
				levelName = "Medium";
				break;
			case 2:
				levelName = "Hard";
				break;
		}
		StartCoroutine(BD_Controller.init.PostScores(levelName,timer));
		GUI_Controller.init.ShowHideControlls(false);
	}

	public void AddTime(float _t)
	{
		GUI_Controller.init.AddExtraSeconds(_t);
		// Added seconds raise the recorded time, so they make the score worse when lower times
		// win.
		timer += _t;
	}
}
