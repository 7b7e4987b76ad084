/*
 * Handles taps on the pause menu while LevelManager.paused is set, casting a ray from the pointer
 * and acting on the name of the object it hits. A button shrinks on press and gets its scale back
 * on release, and its action runs only if the release hits the same object. The actions resume
 * play, restart or leave through the quadLoading transition played backwards, toggle music and
 * sound and save them to PlayerPrefs, or slide the settings panel open and shut. The rez field
 * carries the pressed name from the press frame to the release frame.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour {
	/// <summary>
	/// Tracks whether the settings panel is open, so Resume knows to play its animation backwards.
	/// </summary>
	private bool settings = false;
	/// <summary>
	/// Static, so the flag set on Restart keeps its value through the scene load.
	/// </summary>
	public static bool restart = false;
	public GameObject musicTextOn;
	public GameObject musicTextOff;
	public GameObject musicTextLeft;
	public GameObject musicTextRight;
	private string rez;
	/// <summary>
	/// One saved scale serves one press at a time, because a second press would overwrite it.
	/// </summary>
	private Vector3 scaleSave;
	private Material save;

	void Start () {
		settings = false;
	}

	void Update () {
		if(LevelManager.paused){
			if(Input.GetMouseButtonDown(0)){
				rez = RaycastFunct(Input.mousePosition);
				// Only these names count as buttons; a miss returns an empty string and is
				// ignored.
				if(rez == "MainMenu"||rez == "Restart"||rez == "Resume"||rez == "Sound"||rez == "Music"||rez == "Stick"||rez == "Settings"||
				   rez == "SettingsSound"||rez == "SettingsJoyPad"||rez == "SettingsMusic"|| rez == "ButtonPause")
				AnimateButton(GameObject.Find(rez), 1);
			}
			if(Input.GetMouseButtonUp(0)){
				if(rez == "MainMenu"||rez == "Restart"||rez == "Resume"||rez == "Sound"||rez == "Music"||rez == "Stick"||rez == "Settings"||
				   rez == "SettingsSound"||rez == "SettingsJoyPad"||rez == "SettingsMusic"|| rez == "ButtonPause"){
					AnimateButton(GameObject.Find(rez), 2);
					// The ray is cast again on release, so dragging off a button cancels its
					// action, but the button still gets its scale back.
					string rez2 = RaycastFunct(Input.mousePosition);
					if(rez2 == rez){
						
						if(rez=="MainMenu"){
							settings = false;
							Time.timeScale = 1.0f;
							LevelManager.paused = false;

							LoadingManager.nextLevel = "LevelSelectScene";
							// Speed -1 with normalizedTime 1 plays the clip from its end back to
							// its start, and the negative speed is what LoadingScreenTransition
							// checks before it loads a scene.
							GameObject.Find("quadLoading").animation["transition"].speed = -1;
							GameObject.Find("quadLoading").animation["transition"].normalizedTime = 1f;

							GameObject.Find("quadLoading").animation.Play("transition");
						}
						
						if(rez=="Resume"||rez == "ButtonPause"){
							if(settings){
								GameObject.Find("PauseMenu").animation.Play("PauseSettings");
								GameObject.Find("PauseMenu").animation["PauseSettings"].speed = -1;
								GameObject.Find("PauseMenu").animation["PauseSettings"].time = GameObject.Find("PauseMenu").animation["PauseSettings"].length;
							}
							settings = false;
							transform.position = new Vector3(0,10,-2);
							Time.timeScale = 1.0f;
							LevelManager.paused = false;

							rez=rez2=string.Empty;
						}
						
						if(rez=="Restart"){
							settings = false;
							transform.position = new Vector3(0,10,-2);
							Time.timeScale = 1.0f;
							LevelManager.paused = false;

							restart = true;
							LoadingManager.nextLevel = "PlayScene";
							GameObject.Find("quadLoading").animation["transition"].speed = -1;
							GameObject.Find("quadLoading").animation["transition"].normalizedTime = 1f;
							
							GameObject.Find("quadLoading").animation.Play("transition");
						}
						
						if(rez=="SettingsMusic"){
							// Toggles the shared flag, starts or stops all three music sources,
							// and saves the flag as 1 or 0.
							SoundManager.musicOn=!SoundManager.musicOn;
							if(SoundManager.musicOn){
								GameObject.Find("MusicBasic").audio.Play();
								GameObject.Find("MusicBoss").audio.Play();
								GameObject.Find("Music").audio.Play();
							}else{
								GameObject.Find("MusicBasic").audio.Stop();
								GameObject.Find("MusicBoss").audio.Stop();
								GameObject.Find("Music").audio.Stop();
							}
								
							PlayerPrefs.SetInt("musicOn", SoundManager.musicOn ? 1 : 0);
							if(SoundManager.musicOn){
								// Writing sharedMaterial changes the texture on every renderer
								// that uses that material.
								GameObject.Find("SettingsMusicText").renderer.sharedMaterial.mainTexture = musicTextOn.renderer.material.mainTexture;
							}else{
								GameObject.Find("SettingsMusicText").renderer.sharedMaterial.mainTexture = musicTextOff.renderer.material.mainTexture;
							}
						}
						
						if(rez=="SettingsSound"){
							SoundManager.soundOn=!SoundManager.soundOn;
							PlayerPrefs.SetInt("soundOn", SoundManager.soundOn ? 1 : 0);
							if(SoundManager.soundOn){
								GameObject.Find("SettingsSoundText").renderer.sharedMaterial.mainTexture = musicTextOn.renderer.material.mainTexture;
							}else{
								GameObject.Find("SettingsSoundText").renderer.sharedMaterial.mainTexture = musicTextOff.renderer.material.mainTexture;
							}
						}
						
						if(rez=="Sound"){
							SoundManager.soundOn=!SoundManager.soundOn;
							PlayerPrefs.SetInt("soundOn", SoundManager.soundOn ? 1 : 0);
							// The first child is visible only while sound is off.
							GameObject.Find("Sound").transform.GetChild(0).renderer.enabled= ! SoundManager.soundOn;
						}
						
						if(rez=="Music"){
							SoundManager.musicOn=!SoundManager.musicOn;
							PlayerPrefs.SetInt("musicOn", SoundManager.musicOn ? 1 : 0);
							GameObject.Find("Music").transform.GetChild(0).renderer.enabled= ! SoundManager.musicOn;
						}
						if(rez =="Settings"){
							settings=!settings;
							if(settings){
								GameObject.Find("PauseMenu").animation["PauseSettings"].speed = 1;
								// Speed 1 runs from the clip's start, speed -1 back from its end.
								GameObject.Find("PauseMenu").animation["PauseSettings"].time = 0;
							}else {
								GameObject.Find("PauseMenu").animation["PauseSettings"].speed = -1;
								GameObject.Find("PauseMenu").animation["PauseSettings"].time = GameObject.Find("PauseMenu").animation["PauseSettings"].length;
							}
							GameObject.Find("PauseMenu").animation.Play("PauseSettings");
						}
						
						// This runs after the toggles, so switching sound on plays the click and
						// switching it off does not.
						if(SoundManager.soundOn)
							GameObject.Find("ClicksSound").audio.Play();
					}
				}
			}
		}
	}
	/// <summary>
	/// Onoff 1 saves the scale and shrinks it to 85%, so a scale of 1.0 becomes 0.85; any other
	/// value restores the saved scale.
	/// </summary>
	void AnimateButton (GameObject btn, int Onoff){
		if(Onoff==1){
			scaleSave = btn.transform.localScale;
			btn.transform.localScale=btn.transform.localScale*0.85f;
		}else{
			btn.transform.localScale=scaleSave;
		}
	}
	
	string RaycastFunct(Vector3 tach){
		RaycastHit hit2;	//выпускаем луч в сцену	
		
		// The ray starts from the pointer position shifted 4.71 along z and reaches at most 30
		// units; a miss returns an empty string.
		Ray ray = Camera.main.ScreenPointToRay(tach+Vector3.forward*4.71f);	//формируем луч из камеры в точке нажатия
		if(Physics.Raycast(ray, out hit2, 30)){
			return hit2.transform.name;
		}
		return string.Empty;
	}
}
