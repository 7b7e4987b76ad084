/*
 * Emits one particle from each gun child of a turret, rotated to the player pivot's facing; the
 * turret and pivot are found by scene object name.
 */
using UnityEngine;

public class FireParticle : MonoBehaviour {
	
	int stuff;
	GameObject turret;
	GameObject player;
	GameObject shootSound;

	void Awake() {
		shootSound = GameObject.Find("ShootSound");
		player = GameObject.Find("pivot");
	}
	
	private void FireThisParticle()
	{
		if(name.Contains("2")){
			turret = GameObject.Find("turet(Clone)");
		}
		else
			turret = GameObject.Find("turet");
		
		if(turret != null){
			
			float angle;
			if(turret.name == "turet(Clone)"){
				angle = -Mathf.Deg2Rad*((player.transform.rotation.eulerAngles.z +90)%360);
			}
			else{
				// For example, a z of 30° gives 120°, or -2.09 rad, for the clone, and 300°, or
				// -5.24 rad, here.
				angle = -Mathf.Deg2Rad*((player.transform.rotation.eulerAngles.z +90)%360 + 180);
			}
			for(int i = 0; i < PlayerScript.gunNumber + (PlayerScript.equipped > -1 ? PlayerScript.Invertory[PlayerScript.equipped].GunNum : 0); i++ ){
				turret.transform.GetChild(i).particleSystem.startRotation = angle;
				turret.transform.GetChild(i).particleSystem.Emit(1);
			}
			
			
		}
		
	}
	
}
