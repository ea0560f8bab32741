/*
 * Runs the startup sequence as a coroutine: it waits until Android write-storage permission is
 * granted, asks Core to load the save data and waits until it appears, applies the saved settings
 * and language, then loads the "Hungar" scene asynchronously while filling a progress bar. The
 * permission wait is tied to the window object, which Start shows and then waits on until it is
 * deactivated elsewhere. GetWrite sends the permission request. SelectLanguage writes into
 * Core.myData, so that data must already exist. AnimateIcons and SelectLangSwitch are endless UI
 * animation coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 
using System.IO;
using UnityEngine.Advertisements;

public class StartGame : MonoBehaviour {
	private float loadProgress;
	[SerializeField]private Image LoadBar;
	[SerializeField]private Text LoadingText; 
	[SerializeField]private GameObject languageSelect;       
	[SerializeField]private GameObject loadingBar;
	[SerializeField]private Text selectLangText;
	[SerializeField]private Text toolTip; 	 
	[SerializeField]private Animation[] myAnimationIcon; 
	[SerializeField]private GameObject window;
	[SerializeField]private GameObject loadOldSave;
	private SaveDataClass myLocalData;
	private SaveDataClass myExternalData;
	public bool loaded;

	private bool selected;
	private	bool dataLoaded;

	/// <summary>
	/// Hides the language panel and stores the chosen code in the loaded settings.
	/// </summary>
	public  void SelectLanguage(string _lang){
		languageSelect.SetActive(false);
		Core.myData.settings.languageSelected = _lang;
		selected = true;
	}				
	void OnAllow(){		
	}	
	void OnDeny(){		
	}
	void OnDenyAndNeverAskAgain(){		
	}
	public void GetWrite(){		
		UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE, OnAllow, OnDeny, OnDenyAndNeverAskAgain);
	}
	IEnumerator Start () {
		string levelName = "Hungar"; 	
		// Shows the window once, then checks every second until something deactivates it, waits
		// one more second and tests the permission again; while permission is refused, startup
		// never moves past this loop.
		while(!UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE)){
			toolTip.text = "加载游戏中！";
			if(!window.activeSelf){
				window.SetActive(true);
				yield return new WaitForSeconds(1);
			}
			while(window.activeSelf){
				toolTip.text = "加载游戏中！";	
				yield return new WaitForSeconds(1);
			}
			yield return new WaitForSeconds(1);
		}	
			// Both branches only update the tooltip and pause for one second when a data file
			// exists at their path; neither branch reads the file.
			if(UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE)){
				toolTip.text = "加载游戏中！";	
				if (File.Exists ("/sdcard/com.bratelio.zspbmn/data.dat")){
					toolTip.text = "加载游戏中！";		
					yield return new WaitForSeconds(1);
				}
			} else {
				if (File.Exists (Application.persistentDataPath + "/data.dat")){		
					toolTip.text = "加载游戏中！";
					yield return new WaitForSeconds(1);
				}
			}		
			// Polls every second after requesting the load, so LoadSettings and the language step
			// below can read Core.myData.
			Core.LoadData();
			while(Core.myData == null){	
				toolTip.text = "加载游戏中！";
				yield return new WaitForSeconds(1);	
			}						
			// Applies the saved volume, quality and orientation.
			LoadSettings();
			yield return new WaitForSeconds(0.1f);			
			// Fixed stages move the bar to 0.1, 0.2 and 0.3 with short pauses before the real
			// scene load starts.
			LoadingText.text = Localization.getLocalizedString("loading1");		
			LoadBar.fillAmount = 0.1f;
			yield return new WaitForSeconds(0.2f);
			LoadingText.text = Localization.getLocalizedString("loading2");	
			LoadBar.fillAmount = 0.2f;
			yield return new WaitForSeconds(0.2f);			
			LoadingText.text = Localization.getLocalizedString("loading3");	
			LoadBar.fillAmount = 0.3f;
			
			if (Core.myData != null) {
				toolTip.text = "加载游戏中！";
				Localization.setLanguageCode(Core.myData.settings.languageSelected); 
				toolTip.text = "加载游戏中！";
			} else {
				toolTip.text = "加载游戏中！";
			}
		toolTip.text = Localization.getLocalizedString ("toolTip");		
		AsyncOperation async = SceneManager.LoadSceneAsync (levelName);
		while (!async.isDone) {
			loadProgress = async.progress;
			// Scene progress is added to the 0.3 already shown, so a progress of 0.5 gives a fill
			// of 0.8; progress above 0.7 goes past 1, which fillAmount clamps.
			LoadBar.fillAmount = loadProgress + 0.3f;
			yield return null;
		}			
	}
	/// <summary>
	/// Plays "AnimateScale" on each icon 0.1 s apart, pauses 2 s and starts again, until the
	/// coroutine is stopped or the object is destroyed.
	/// </summary>
	IEnumerator AnimateIcons(){
		while (true) {
			foreach (Animation a in myAnimationIcon) {
				a.Play ("AnimateScale");	
				yield return new WaitForSeconds (0.1f);			
			}
			yield return new WaitForSeconds (2);
		}
	}
	IEnumerator SelectLangSwitch(){
		int animationIndex = 0;
		string[] lang_select = {
			"加载游戏中！",
			"加载游戏中！"
		};
		while (true) {
			// The index wraps to 0 at the array length, so the two entries alternate every 3
			// seconds.
			if (animationIndex >= lang_select.Length) {
				animationIndex = 0;
			}
			selectLangText.text = lang_select [animationIndex]; 
			yield return new WaitForSeconds (3);
			++animationIndex;
		}
	}	
	void LoadSettings(){		
		QualitySettings.SetQualityLevel (Core.myData.settings.GraphicQuality, true);
		AudioListener.volume = Core.myData.settings.Volume;
		// Codes 0 to 3 select portrait, upside-down portrait, landscape left and landscape right;
		// any other stored value falls back to portrait.
		switch (Core.myData.settings.ScreenOrientation) {
		case 0: 
			Screen.orientation = ScreenOrientation.Portrait;
			break;
		case 1:
			Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			break;
		case 2:
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			break;
		case 3:
			Screen.orientation = ScreenOrientation.LandscapeRight;
			break;
		default:
			Screen.orientation = ScreenOrientation.Portrait; 
			break;
		}	
	} 	
}
