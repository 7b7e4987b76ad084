/*
 * Drives a scrolling stage-select menu with a tap-to-start intro. Awake picks the stage to focus,
 * places the camera holder and selector on it, and dresses each stage button from saved progress:
 * lock material, stars and reward chest. Update first waits for a tap or controller A to play the
 * camera intro; the animation path then calls playBluBackgorund, which starts PopButtons. Once the
 * buttons have popped, the camera can be dragged with inertia or stepped with the controller, and
 * a released press on the same object toggles sound or music, quits, or starts an unlocked stage
 * through the quadLoading transition.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectScript : MonoBehaviour {
	public Mesh SoundOnMesh;
	public Mesh SoundOffMesh;
	public Mesh MusicOnMesh;
	public Mesh MusicOffMesh;
	/// <summary>
	/// Screen pixels per world unit (Screen.height over the orthographic view height), used to turn
	/// mouse deltas into camera movement; for example 720 / (5 * 2) = 72, so a 36 px drag moves 0.5
	/// units.
	/// </summary>
	private float aspectRatio;
	/// <summary>
	/// World x of the outer edges of the two end map pieces; the camera's visible half-width is
	/// kept between them while scrolling.
	/// </summary>
	private float left;
	private float right;
	/// <summary>
	/// Name of the object hit on mouse down; emptied once the pointer slides off or the drag passes
	/// 30 px, so a drag is not taken as a click.
	/// </summary>
	private string clickedOn;
	public int numberOfLevelsToAnimate=5;
	/// <summary>
	/// Scale from before the press shrink, restored on release; it holds one value, so it assumes
	/// one pressed button at a time.
	/// </summary>
	private Vector3 scaleSave;
	/// <summary>
	/// True until the first tap or controller A; while it is true, Update only watches for the
	/// start input and Escape.
	/// </summary>
	private bool tapToStart=true;
	/// <summary>
	/// Zero-based index of the first stage in the pop-in window; PopButtons starts one before it
	/// unless it is 0.
	/// </summary>
	private int focusNormalized=1;
	private Material save; 
	
	private GameObject background1;
	private GameObject background2;
	private GameObject blueBackground;
	private bool isOnStagePart;
	
	/// <summary>
	/// Half the visible width in world units (orthographicSize * aspect), so camera x ± cameraEdge
	/// is the visible range.
	/// </summary>
	private float cameraEdge=0.0f;
	private float previousX;
	/// <summary>
	/// Horizontal mouse delta in pixels from the last frame; after release it keeps moving the
	/// camera as inertia and decays each frame.
	/// </summary>
	private float forceX;
	private bool moveWithForce;
	private bool isClicked;
	
	private GameObject stagesHolder;
	
	public Material lockedMaterial;
	public Material UnlockedMaterial;
	public Material starFullMaterial;
	public Material starEmptyMaterial;
	
	private GameObject clickSound;
	private GameObject clickNoSound;
	private GameObject popUpSound;
	/// <summary>
	/// Reward materials, indexed by a stage's position in RewardsManager.levelsWithRewards.
	/// </summary>
	public Material[] Nagrade;
	private Moga_ControllerManager mControllerManager;
	/// <summary>
	/// One-based stage number that the camera and selector focus, kept between 1 and totalStages by
	/// the controller input.
	/// </summary>
	private int levelToFocus;
	
	
	/// <summary>
	/// Set by PopButtons when every button in the window has popped; dragging and controller
	/// navigation wait for it.
	/// </summary>
	private bool finishedPoping=false;
	
	private float startX;
	public GameObject selector;
	
	/// <summary>
	/// Time.time of the last stick-driven step, limiting stick scrolling to one stage per 0.3 s.
	/// </summary>
	private float timeScrolled=0f;
	
	/// <summary>
	/// Onoff 1 plays the press sound and shrinks the button to 80%, saving its scale; any other
	/// value restores that saved scale. Stage buttons play clickSound only when their shared
	/// material is UnlockedMaterial, otherwise clickNoSound. The SoundButton plays its click only
	/// while sound is off, and PlayerName is never animated.
	/// </summary>
	private void AnimateButton(GameObject btn,int Onoff){
		if(btn!=null&&btn.name!="PlayerName"){
		if(Onoff==1){
			if(btn.name!="SoundButton"){
				if(btn.name.Contains("stageButton")){
					if(SoundManager.soundOn){
						if(btn.renderer.sharedMaterial==UnlockedMaterial){
							clickSound.audio.Play();
						}else{
							clickNoSound.audio.Play();
						}
					}
				}else{
					if(SoundManager.soundOn){
						clickSound.audio.Play();
					}
				}
			}else if(!SoundManager.soundOn){
				clickSound.audio.Play();
			}
			scaleSave=btn.transform.localScale;
			btn.transform.localScale=scaleSave*0.8f;
		}else{
			btn.transform.localScale=scaleSave;
		}
		}
	}
	
	/// <summary>
	/// Casts from the main camera through the screen point up to 500 units and returns the hit
	/// transform's name, or an empty string on a miss; callers compare these names and look objects
	/// up again by name.
	/// </summary>
	private string RaycastFunct(Vector3 v){
		Ray ray=GameObject.Find("Main Camera").camera.ScreenPointToRay(v+Vector3.forward*10f);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit,500.0f)){
			return hit.transform.name;
		}else{
			return(string.Empty);
		}
	}
	
	void Awake () {
		if(GameObject.Find("MogaControllerManager")!=null){
			mControllerManager=GameObject.Find("MogaControllerManager").GetComponent<Moga_ControllerManager>();	
		}
		if(mControllerManager!=null){
			Debug.Log(mControllerManager.ToString());
		}
		// When killHim is present, it and TextLoading are parented under this object at their
		// current positions, given high render queues so they draw after other geometry, and their
		// FadeStuff clip is played backwards from its end.
		if(GameObject.Find("killHim")!=null){
		Vector3 position=GameObject.Find("killHim").transform.position;
		Vector3 positionText=GameObject.Find("TextLoading").transform.position;
		GameObject.Find("killHim").transform.parent=this.transform;
		GameObject.Find("TextLoading").transform.parent=this.transform;
		GameObject.Find("quadLoading").renderer.material.renderQueue=5000;
		GameObject.Find("killHim").renderer.material.renderQueue=7000;
		GameObject.Find("killHim").transform.localPosition=new Vector3(position.x,position.y,2f);
		GameObject.Find("TextLoading").transform.localPosition=positionText;
		GameObject.Find("TextLoading").renderer.material.renderQueue=5100;
		GameObject.Find("killHim").animation["FadeStuff"].speed=-1f;
		GameObject.Find("killHim").animation["FadeStuff"].normalizedTime=1f;
		GameObject.Find("killHim").animation.Play("FadeStuff");
		GameObject.Find("TextLoading").animation["FadeStuff"].speed=-1f;
		GameObject.Find("TextLoading").animation["FadeStuff"].normalizedTime=1f;
		GameObject.Find("TextLoading").animation.Play("FadeStuff");
		GameObject.Find("quadLoading").renderer.material.SetFloat("_Cutoff",0);
		}
		// Runs whether or not the block above ran, so quadLoading always ends up at render queue
		// 3000.
		GameObject.Find("quadLoading").renderer.material.renderQueue=3000;
		
		popUpSound=GameObject.Find("ClicksSound");
		clickSound=GameObject.Find("BlopSound");
		clickNoSound=GameObject.Find("ClicksLockedSound");
		// Coming back from a stage focuses that stage. Otherwise the focus is the stage after the
		// highest one reached, or the last stage once every stage is passed.
		if(LoadingManager.previousLevel=="PlayScene"){
			levelToFocus=LevelManager.Stage;
		}else{
		// Example: stageReached 4 and 30 total stages gives min(5, 30) = 5, the first stage not
		// yet passed.
		levelToFocus=Mathf.Min(PlayerScript.stageReached+1,PlayerScript.totalStages);
		}
		// Recorded after the check above, so the next scene can tell that it came from this menu.
		LoadingManager.previousLevel=Application.loadedLevelName;
		
		background1=GameObject.Find("MenuMapLeftEnd01");
		background2=GameObject.Find("MenuMapRightEnd01");
		blueBackground=GameObject.Find("blueBackground");
		blueBackground.renderer.enabled=true;
		aspectRatio=Screen.height/(camera.orthographicSize*2f);
		left=background1.transform.position.x-background1.transform.localScale.x/2.0f;
		right=background2.transform.position.x+background2.transform.localScale.x/2.0f;
		cameraEdge=transform.camera.orthographicSize*transform.camera.aspect;
		
		if(SoundManager.soundOn){
			GameObject.Find("SoundButton").renderer.GetComponent<MeshFilter>().mesh=SoundOnMesh;
		}else{
			GameObject.Find("SoundButton").renderer.GetComponent<MeshFilter>().mesh=SoundOffMesh;
		}
		if(SoundManager.musicOn){
			GameObject.Find("MusicButton").renderer.GetComponent<MeshFilter>().mesh=MusicOnMesh;
		}else{
			GameObject.Find("MusicButton").renderer.GetComponent<MeshFilter>().mesh=MusicOffMesh;
		}
		
		stagesHolder=GameObject.Find("Levels");
		
		PlayerPrefs.SetString("LastLoadedScene",Application.loadedLevelName);
		Transform startButton=GameObject.Find("StartButton").transform;
		Transform settignsButton=GameObject.Find("settingsButtonHolder").transform;
		// Places the settings holder at the right edge of the view measured from x 0: with
		// orthographicSize 5, aspect 1.6 and a child width of 1.6, x = 8 - 1 = 7.
		GameObject.Find("settingsButtonHolder").transform.position=new Vector3(camera.orthographicSize*camera.aspect-settignsButton.GetChild(0).localScale.x/1.6f,settignsButton.position.y,settignsButton.position.z);
		// Star counts are saved as one ';'-separated string, one entry per stage in stage order.
		string[] starsOnLevels=PlayerPrefs.GetString("starsOnLevels").Split(';');
		int currentNumberOfStars;
		//Set up levels
		// The camera x that puts the focused stage 2.5 units in from the left screen edge. Stage30
		// is the fallback when that stage object does not exist.
		float to=2f;
		if(GameObject.Find("Stage"+levelToFocus)!=null){
			to=GameObject.Find("Stage"+levelToFocus).transform.position.x+cameraEdge-2.5f;
		}else{
			to=GameObject.Find("Stage"+30).transform.position.x+cameraEdge-2.5f;
		}
		// If the focused stage would scroll past the right map edge, the camera is pulled back so
		// its right edge sits one unit inside that edge.
		if(to+cameraEdge>right){
			to=right-cameraEdge-1.0f;
		}
		focusNormalized=levelToFocus-1;
		if(GameObject.Find("Stage"+levelToFocus)!=null){
			selector.transform.position=GameObject.Find("Stage"+levelToFocus).transform.position;	
		}else{
			selector.transform.position=GameObject.Find("Stage"+30).transform.position;	
		}
				// Arithmetic binds before the comparison and the ternary, so this reads
				// (levelToFocus - 1 + n > totalStages) ? totalStages - 5 : levelToFocus - 1. With
				// 30 stages and n = 5, focus 28 gives 32 > 30, so 25; focus 5 gives 4.
				focusNormalized=levelToFocus-1+ numberOfLevelsToAnimate>PlayerScript.totalStages?PlayerScript.totalStages-5:levelToFocus-1;
		GameObject.Find("CameraHolder").transform.position=new Vector3(to,0.0f,0.0f);
		blueBackground.transform.position=new Vector3(to,blueBackground.transform.position.y,blueBackground.transform.position.z);
		GameObject.Find("BubbleParticleHolder01").transform.position=new Vector3(to,GameObject.Find("BubbleParticleHolder01").transform.position.y,GameObject.Find("BubbleParticleHolder01").transform.position.z);
		
		// Child i of Levels is stage i + 1: child 0's first child is the reward chest, child 1
		// carries the lock material, and child 2 holds the three stars.
		for(int i=0;i<stagesHolder.transform.childCount && i<PlayerScript.totalStages;i++){
			if(!RewardsManager.LevelContainsReward(i+1)){
				stagesHolder.transform.GetChild(i).GetChild(0).GetChild(0).renderer.enabled=false;
			}
			
			// Shrinks the chest, button and stars for indices focusNormalized - 1 up to
			// focusNormalized + n - 1, the same range PopButtons animates, so they grow in from
			// nothing; with focusNormalized 4 that is indices 3 to 8.
			if(i>=focusNormalized-1&&i<focusNormalized+numberOfLevelsToAnimate){
				stagesHolder.transform.GetChild(i).GetChild(0).GetChild(0).localScale=Vector3.zero;
				stagesHolder.transform.GetChild(i).GetChild(1).localScale=Vector3.zero;
				for(int j=0;j<3;j++){
					stagesHolder.transform.GetChild(i).GetChild(2).GetChild(j).localScale=Vector3.zero;
				}
			}
			
			if(PlayerScript.stageReached>i){
				if(RewardsManager.LevelContainsReward(i+1)){
					int currentIndex=0;
					// Finds where this level sits in levelsWithRewards (the last match wins) to
					// pick its material; with {5, 10, 15}, index i = 9 is level 10, so Nagrade[1].
					for(int g=0;g<RewardsManager.levelsWithRewards.Length;g++){
						if(RewardsManager.levelsWithRewards[g]==i+1){
							currentIndex=g;	
						}
					}
					stagesHolder.transform.GetChild(i).GetChild(0).GetChild(0).GetChild(0).renderer.material=Nagrade[currentIndex];
					stagesHolder.transform.GetChild(i).GetChild(0).GetChild(0).GetChild(0).renderer.enabled=true;
				}
					if(PlayerScript.stageReached>i){
					try{
					Debug.Log("STAR:"+i+"Level"+starsOnLevels[i]);
					currentNumberOfStars=int.Parse(starsOnLevels[i]);
					stagesHolder.transform.GetChild(i).GetChild(1).renderer.material=UnlockedMaterial;
					}catch(System.Exception){
						currentNumberOfStars=1;
						starsOnLevels[i]=1.ToString();
						string starsPref=string.Empty;
						for(int j=0;j<starsOnLevels.Length;j++){
							starsPref=starsPref+starsOnLevels[j]+";";
						}
						starsPref=starsPref.Remove(starsPref.Length-1);
						PlayerPrefs.SetString("starsOnLevels",starsPref);
						stagesHolder.transform.GetChild(i).GetChild(1).renderer.material=UnlockedMaterial;
					}
					// Fills the first currentNumberOfStars stars and empties the rest; a count of
					// 0 leaves all three empty.
					for(int j=0;j<3;j++){
						if(j<currentNumberOfStars){
							stagesHolder.transform.GetChild(i).GetChild(2).GetChild(j).renderer.material=starFullMaterial;
						}else{
							stagesHolder.transform.GetChild(i).GetChild(2).GetChild(j).renderer.material=starEmptyMaterial;
						}
					}
				}
			}else{
				if(RewardsManager.LevelContainsReward(i+1)){
					stagesHolder.transform.GetChild(i).GetChild(0).GetChild(0).renderer.enabled=true;
				}
				// Only index stageReached passes this test in this branch, so exactly the next
				// stage is unlocked: with stageReached 4, index 4 (stage 5) unlocks without stars.
				if(PlayerScript.stageReached+1>i){
					stagesHolder.transform.GetChild(i).GetChild(1).renderer.material=UnlockedMaterial;
				}
			}
		}
		//animating buttons
		GameObject.Find("StartButton").transform.GetChild(0).GetChild(0).GetChild(0).animation.Play();
		GameObject.Find("StartButton").transform.GetChild(0).GetChild(1).GetChild(0).animation.Play();
	}
	
	
	/// <summary>
	/// Shrinks the chest, button and stars of the first numberOfLevelsToAnimate stages, whatever
	/// the focus.
	/// </summary>
	private void switchToZero(){
		for(int i=0;i<numberOfLevelsToAnimate;i++){
			stagesHolder.transform.GetChild(i).GetChild(0).GetChild(0).localScale=Vector3.zero;
			stagesHolder.transform.GetChild(i).GetChild(1).localScale=Vector3.zero;
			for(int j=0;j<3;j++){
				stagesHolder.transform.GetChild(i).GetChild(2).GetChild(j).localScale=Vector3.zero;
			}
		}	
	}
	
	/// <summary>
	/// Moves this object toward (0, 0, -10) by a fixed step of one thirtieth of the starting
	/// distance per frame, so it arrives in about 30 frames.
	/// </summary>
	private IEnumerator GoBackToStart(){
		Vector3 empty=new Vector3(0f,0f,-10f);
		float distance=Vector3.Distance(transform.position,empty);
		while(transform.position!=empty){
			transform.position=Vector3.MoveTowards(transform.position,empty,distance/30f);
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Only acts while the camera clip plays forward, then fades in the blue background and starts
	/// popping the stage buttons.
	/// </summary>
	private void playBluBackgorund(){
		if(transform.animation["MenuCameraMovement"].speed>0){
			blueBackground.animation["BlueBackgroundFadeIn"].speed=1f;
			blueBackground.animation["BlueBackgroundFadeIn"].normalizedTime=0f;
			blueBackground.animation.Play("BlueBackgroundFadeIn");
			StartCoroutine("PopButtons");
		}
	}
	
	private IEnumerator PopButtons(){
		yield return new WaitForSeconds(0.2f);	
		int i=focusNormalized==0?focusNormalized:focusNormalized-1;
		while(i<focusNormalized+numberOfLevelsToAnimate){
			if(SoundManager.soundOn){
				popUpSound.audio.Play();
			}
			stagesHolder.transform.GetChild(i).GetChild(1).animation.Play();
			yield return new WaitForSeconds(0.05f);
			// The stars finish before the next button starts, while the chest animation runs on
			// without waiting.
			yield return StartCoroutine("PopStars",i);
			StartCoroutine("PopChest",i);
			yield return new WaitForSeconds(0.05f);
			i++;
		}
		selector.transform.GetChild(0).animation.Play();
		finishedPoping=true;
	}
	
	private IEnumerator PopStars(int i){
		for(int j=0;j<3;j++){
			yield return new WaitForSeconds(0.05f);
			stagesHolder.transform.GetChild(i).GetChild(2).GetChild(j).animation.Play();
		}
	}
	
	/// <summary>
	/// Waits one frame, then plays the chest animation only for stages that hold a reward.
	/// </summary>
	private IEnumerator PopChest(int i){
		yield return null;
		if(RewardsManager.LevelContainsReward(i+1)){
			stagesHolder.transform.GetChild(i).GetChild(0).GetChild(0).animation.Play();
		}
	}
	
	/// <summary>
	/// Recomputes the camera target for levelToFocus with the same offset and right-edge clamp as
	/// Awake, plays the button's select animation, moves the selector, and restarts MoveCamera so
	/// that only one camera move runs at once.
	/// </summary>
	private void ReFocusLevels(){
		Debug.Log(levelToFocus+"levelToFocus");
	float valX;
		if(GameObject.Find("Stage"+levelToFocus)!=null){
			valX=GameObject.Find("Stage"+levelToFocus).transform.position.x+cameraEdge-2.5f;
		}else{
			valX=GameObject.Find("Stage"+30).transform.position.x+cameraEdge-2.5f;
		}
		GameObject.Find("Stage"+levelToFocus).transform.GetChild(1).animation.Play("ButtonSelectAnimation01");
		Debug.Log(levelToFocus+"levelToFocus");
		if(valX+cameraEdge>right){
			valX=right-cameraEdge-1.0f;
		}
		focusNormalized=levelToFocus-1;
		selector.transform.position=GameObject.Find("Stage"+levelToFocus).transform.position;
		Debug.Log(levelToFocus+"levelToFocus");
		focusNormalized=levelToFocus+ numberOfLevelsToAnimate>PlayerScript.totalStages?PlayerScript.totalStages-5:levelToFocus;
		StopCoroutine("MoveCamera");
		StartCoroutine("MoveCamera",valX);	
	}
	
	/// <summary>
	/// Steps the camera holder up to 0.2 units every 0.01 s until its x equals the target exactly;
	/// MoveTowards lands exactly on the target, so the loop ends. The target is right * valX, so y
	/// and z are moved to 0 as well.
	/// </summary>
	private IEnumerator MoveCamera(float valX){
		while(GameObject.Find("CameraHolder").transform.position.x!=valX){
			yield return new WaitForSeconds(0.01f);
			GameObject.Find("CameraHolder").transform.position=Vector3.MoveTowards(GameObject.Find("CameraHolder").transform.position,Vector3.right*valX,0.2f);
		}
		yield return null;
	}
	// Update is called once per frame
	void Update () {
		if(tapToStart){
			if(Input.GetKeyDown(KeyCode.Escape)){
				// Escape calls ShowAdOnExit on the current Android activity through UnityPlayer.
				using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
				{
					using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						activity.Call("ShowAdOnExit");
					}
				}
				
			}
			
			// Controller A and a mouse release start the same intro: the camera clip plays
			// forward, bubbles play and the settings button animates. isOnStagePart is set and
			// finishedPoping cleared, so input waits for PopButtons.
			if(Moga_Input.isConnected && Moga_Input.GetKeyUp(mControllerManager.p1ButtonA))
			{	
				tapToStart=false;
				if(SoundManager.soundOn){
					GameObject.Find("BubblesSound").audio.Play();
				}
				transform.animation["MenuCameraMovement"].speed=1f;
				transform.animation["MenuCameraMovement"].normalizedTime=0f;
				transform.animation.Play("MenuCameraMovement");
				
				GameObject.Find("BubbleParticleHolder01").transform.eulerAngles=new Vector3(270f,0f,0f);
				GameObject.Find("BubbleParticle03").particleSystem.gravityModifier=0f;
				GameObject.Find("BubbleParticle03").particleSystem.Play();
				GameObject.Find("BubbleParticle03").animation["BubbleParticleAnimation"].speed=1f;
				GameObject.Find("BubbleParticle03").animation["BubbleParticleAnimation"].normalizedTime=0f;
				GameObject.Find("BubbleParticle03").animation.Play("BubbleParticleAnimation");
				GameObject.Find("settingsButtonAnimator").animation["backButtonAnimation"].speed=1f;
				GameObject.Find("settingsButtonAnimator").animation["backButtonAnimation"].normalizedTime=0f;
				GameObject.Find("settingsButtonAnimator").animation.Play("backButtonAnimation");
				isOnStagePart=true;
				finishedPoping=false;
				
			}
			if(Input.GetMouseButtonUp(0)){
				tapToStart=false;
				if(SoundManager.soundOn){
					GameObject.Find("BubblesSound").audio.Play();
				}
				transform.animation["MenuCameraMovement"].speed=1f;
				transform.animation["MenuCameraMovement"].normalizedTime=0f;
				transform.animation.Play("MenuCameraMovement");
				
				GameObject.Find("BubbleParticleHolder01").transform.eulerAngles=new Vector3(270f,0f,0f);
				GameObject.Find("BubbleParticle03").particleSystem.gravityModifier=0f;
				GameObject.Find("BubbleParticle03").particleSystem.Play();
				GameObject.Find("BubbleParticle03").animation["BubbleParticleAnimation"].speed=1f;
				GameObject.Find("BubbleParticle03").animation["BubbleParticleAnimation"].normalizedTime=0f;
				GameObject.Find("BubbleParticle03").animation.Play("BubbleParticleAnimation");
				GameObject.Find("settingsButtonAnimator").animation["backButtonAnimation"].speed=1f;
				GameObject.Find("settingsButtonAnimator").animation["backButtonAnimation"].normalizedTime=0f;
				GameObject.Find("settingsButtonAnimator").animation.Play("backButtonAnimation");
				isOnStagePart=true;
				finishedPoping=false;
				
			}
		}else{
			if(Moga_Input.isConnected) 
			{
				if(isOnStagePart && finishedPoping){
			// A d-pad press steps every time, while a fully deflected stick steps only if 0.3 s
			// have passed since the last step.
			if( Moga_Input.GetKeyDown( mControllerManager.p1ButtonDPadLeft ) || ( Moga_Input.GetAxis(mControllerManager.p1AxisHorizontal) <= -1.0f && timeScrolled + 0.3f < Time.time) )
			{
				
				timeScrolled = Time.time;
					levelToFocus--;
					if(levelToFocus<1){
						levelToFocus=1;	
					}
					Debug.Log("LEFT"+levelToFocus);
					ReFocusLevels();
					
				}
				
			if( Moga_Input.GetKeyDown( mControllerManager.p1ButtonDPadRight ) || ( Moga_Input.GetAxis(mControllerManager.p1AxisHorizontal) >= 1.0f && timeScrolled + 0.3f < Time.time))
			{
			
				timeScrolled = Time.time;
					levelToFocus++;
					Debug.Log("Right");
					if(levelToFocus>PlayerScript.totalStages){
						levelToFocus=PlayerScript.totalStages;	
					}
					ReFocusLevels();
				
			}
			if(Moga_Input.GetKeyUp(mControllerManager.p1ButtonA))
			{
				Debug.Log("Stage"+levelToFocus);
				// Controller A starts the focused stage only if its button carries
				// UnlockedMaterial; the quadLoading transition plays backwards from its end.
				if(GameObject.Find("stageButton"+levelToFocus).renderer.sharedMaterial==UnlockedMaterial){
					LevelManager.Stage=levelToFocus;
					LoadingManager.nextLevel="PlayScene";
					GameObject.Find("quadLoading").animation["transition"].speed=-1f;
					GameObject.Find("quadLoading").animation["transition"].normalizedTime=1;
					GameObject.Find("quadLoading").animation.Play("transition");
				}
			}
				}
			}else{
				selector.transform.GetChild(0).renderer.enabled=false;	
			}
			if(Input.GetKeyDown(KeyCode.Escape)){
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
				{
					using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						activity.Call("ShowAdOnExit");
					}
				}
			
			}
			// On press, the hit button is shrunk and, once the stage part is ready, a drag starts
			// with zero force at the press x.
			if(Input.GetMouseButtonDown(0)){
				clickedOn=RaycastFunct(Input.mousePosition);
				if(clickedOn!=string.Empty){
					AnimateButton(GameObject.Find(clickedOn),1);
				}
				if(isOnStagePart && finishedPoping){
				isClicked=true;	
				moveWithForce=true;
				previousX=Input.mousePosition.x;
				forceX=0f;
				startX=previousX;
				}
			}else if(Input.GetMouseButtonUp(0)){
				if(isOnStagePart && finishedPoping){
				isClicked=false;
				}
				if(clickedOn!=string.Empty){
					AnimateButton(GameObject.Find(clickedOn),2);
				}
				string clickedOff=RaycastFunct(Input.mousePosition);
				// Acts only when the release lands on the same object as the press.
				if(clickedOff==clickedOn){
					if(clickedOff=="QuitButton"){
						PlayerPrefs.DeleteKey("LastLoadedScene");
						Application.Quit();
					}
					if(clickedOff=="SoundButton"){
						SoundManager.soundOn=!SoundManager.soundOn;
						if(SoundManager.soundOn){
							GameObject.Find("SoundButton").renderer.GetComponent<MeshFilter>().mesh=SoundOnMesh;
						}else{
							GameObject.Find("SoundButton").renderer.GetComponent<MeshFilter>().mesh=SoundOffMesh;
						}
					}
					if(clickedOff=="MusicButton"){
						SoundManager.musicOn=!SoundManager.musicOn;
						if(SoundManager.musicOn){
							GameObject.Find("MusicButton").renderer.GetComponent<MeshFilter>().mesh=MusicOnMesh;
							GameObject.Find("Music").audio.Play();
						}else{
							GameObject.Find("Music").audio.Stop();
							GameObject.Find("MusicButton").renderer.GetComponent<MeshFilter>().mesh=MusicOffMesh;
						}
						
					}
					if(clickedOff.Contains("stageButton") && GameObject.Find(clickedOff).renderer.sharedMaterial==UnlockedMaterial){
						// The stage number is taken from the object's name after removing
						// "stageButton", so stageButton12 starts stage 12.
						LevelManager.Stage=int.Parse(clickedOff.Replace("stageButton",string.Empty));
						LoadingManager.nextLevel="PlayScene";
						GameObject.Find("quadLoading").animation["transition"].speed=-1f;
						GameObject.Find("quadLoading").animation["transition"].normalizedTime=1;
						GameObject.Find("quadLoading").animation.Play("transition");
					
					}
				}
				
			}else if(Input.GetMouseButton(0) && isOnStagePart && finishedPoping && moveWithForce==true && isClicked==true) {
				string clickedOff=RaycastFunct(Input.mousePosition);
				if(clickedOn!=clickedOff && clickedOn!=string.Empty){
					AnimateButton(GameObject.Find(clickedOn),2);
					clickedOn=string.Empty;
				}
				forceX=Input.mousePosition.x-previousX;
				previousX=Input.mousePosition.x;
				// Moving more than 30 px from the press point turns the gesture into a drag and
				// releases the pressed button.
				if(Mathf.Abs(startX-Input.mousePosition.x)>30 && clickedOn!=string.Empty){
					AnimateButton(GameObject.Find(clickedOn),2);
					clickedOn=string.Empty;
				}
			}
			if(isOnStagePart && finishedPoping){
				if(isClicked){
				// While dragging, the camera follows the finger only if both visible edges stay
				// inside the map. Otherwise the drag ends, and the force is replaced so the camera
				// is pushed 0.1 units back from the edge: (-forceX / aspectRatio) * 1.7 works out
				// to sign(old force) * 0.1.
				if(transform.position.x+cameraEdge-forceX/aspectRatio<right && transform.position.x-cameraEdge-forceX/aspectRatio>left){
				transform.Translate(-forceX/aspectRatio,0.0f,0.0f);
				}else{
					isClicked=false;
				forceX=-Mathf.Sign(forceX)*0.1f*aspectRatio/1.7f;
				transform.Translate( (-forceX/aspectRatio)*1.7f, 0.0f, 0.0f);
				}
				}else{
					// After release, the inertia moves the camera at half the drag rate and keeps
					// 92% of the force each frame. Hitting an edge gives the same 0.1 unit bounce,
					// and the reversed force then drifts the camera away from that edge.
					if(transform.position.x+cameraEdge-forceX/(aspectRatio*2)<right && transform.position.x-cameraEdge-forceX/(aspectRatio*2f)>left){
						transform.Translate(-forceX/(aspectRatio*2f),0.0f,0.0f);
					}else{
						isClicked=false;
						forceX=-Mathf.Sign(forceX)*0.1f*aspectRatio/1.7f;
					transform.Translate( (-forceX/aspectRatio)*1.7f, 0.0f, 0.0f);
					}
					forceX*=0.92f;			
				}
			}
		}
	}
}
