/*
 * Click handlers that switch the UI language, store the choice in PlayerPrefsMgr, and broadcast
 * TextLocalizationChange through canvas_home and all of its children.
 */
using UnityEngine;

public class LanguageController : MonoBehaviour {

	public GameObject canvas_home;
	void Start () {
	
	}
	public void OnChineseClick(){
		Localization.language = "Chinese";
		PlayerPrefsMgr.Language = "Chinese";
		canvas_home.BroadcastMessage("TextLocalizationChange");
	}
	public void OnEnglishClick(){
		Localization.language="English";
		PlayerPrefsMgr.Language = "English";
		canvas_home.BroadcastMessage("TextLocalizationChange");
	}
}
