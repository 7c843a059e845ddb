/*
 * Runs the first-play tutorial and handles taps on the tutorial and help panels. On first play,
 * Start saves the completion flag, opens help by sending OnClick to BattleHelpBtn, and starts
 * LeftTutor. LeftTutor polls every frame until the controller's UI state becomes LEFTRIGHT, then
 * clicks the help button again and ends. The public methods are button targets that toggle panels
 * and forward clicks to other buttons. They also move the controller's UI state between LEFTRIGHT,
 * WAIT and IDLE.
 */
using UnityEngine;
using System.Collections;

public class csTutorial : MonoBehaviour {
	
	int tutNum;
	
	public GameObject charaBox;
	public GameObject charaTuto0;
	public GameObject charaTuto1;
	public GameObject charaTuto2;
	public GameObject charaTuto3;
	
	void Start () {

		// The flag is saved before the tutorial runs, so leaving midway does not replay it on the
		// next launch.
		if (!csData.Inst.GetBool (csWords.TUTORIAL_COMPLETE)) {
			csData.Inst.Set(csWords.TUTORIAL_COMPLETE, true);
			
			GameObject go = GameObject.Find("BattleHelpBtn");
			UIButton uBtn = go.GetComponent<UIButton>();
			uBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			
			StartCoroutine("LeftTutor");
		}
	}
	

	
	IEnumerator LeftTutor() {
		while(true) {
			if(csGameController.Inst.uState == csGameController.UI_STATE.LEFTRIGHT) {

				csData.Inst.Set(csWords.TUTORIAL_COMPLETE, true);
				
				GameObject go = GameObject.Find("BattleHelpBtn");
				UIButton uBtn = go.GetComponent<UIButton>();
				uBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				
				break;
			}
			yield return null;
		}
	}
	

	
	/// <summary>
	/// In LEFTRIGHT state only go1 is toggled, and the merc window opens before go1 is shown.
	/// Otherwise the widget alpha flips in town and go0 is toggled, and showing go0 puts the UI in
	/// WAIT.
	/// </summary>
	public void TutorialBtn(GameObject go0, GameObject go1, UIWidget widget) {
		if(csGameController.Inst.uState == csGameController.UI_STATE.LEFTRIGHT) {
			if(go1.activeSelf) {
				go1.SetActive(false);
				csGameController.Inst.PlaySound(8);
				
			}else {
				ActivateMerk();
				go1.SetActive(true);
				csGameController.Inst.PlaySound((int)csGameController.SOUND.CLICK);
			}
		}else {
		
			if(csGameController.Inst.gState == csGameController.GAME_STATE.TOWN) {
				// Battle UI visibility flips only in town, so the tap is ignored
				// mid-battle for alpha.
				if(widget.alpha > 0) {widget.alpha = 0f;}
				else { widget.alpha = 1f;}
			}
			
			if(go0.activeSelf) { go0.SetActive(false);
				csGameController.Inst.PlaySound(8);
							
			} else { 
				csGameController.Inst.PlaySound((int)csGameController.SOUND.CLICK);
				go0.SetActive(true);
				// ShowBattleUI is what sets the UI back to IDLE here.
				csGameController.Inst.uState = csGameController.UI_STATE.WAIT;
			}
		}
	}
	
	public void ActivateEgg(){
		csGameController.Inst.EggMeatChanger(false);
	}
	
	public void ActivateMeat() {
		// GameObject.Find returns only active objects, so this button must be active or go is
		// null.
		GameObject go = GameObject.Find("ShowMeatWindowBtn");
		UIButton uBtn = go.GetComponent<UIButton>();
		uBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		UIToggle uToggle = go.GetComponent<UIToggle>();
		uToggle.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		csRebirthManager.Inst.HowMuchMeat();
	}
	
	public void ActivateMerk() {
		GameObject go = GameObject.Find("ShowMercWindowBtn");
		UIButton uBtn = go.GetComponent<UIButton>();
		uBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		UIToggle uToggle = go.GetComponent<UIToggle>();
		uToggle.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		csWeaponManager.Inst.HowMuchIron();
	}
	
	public void ShowBattleUI(UIWidget widget) {
		if(csGameController.Inst.gState == csGameController.GAME_STATE.TOWN) {
			if(widget.alpha > 0) {widget.alpha = 0f;}
			else { widget.alpha = 1f;}
		}
		csGameController.Inst.uState = csGameController.UI_STATE.IDLE;
	}
	
	public void NextTutorial(UIToggle ut) {
		ut.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
