/*
 * Animates a beam by stretching its parent's y scale and the material's texture tiling together.
 * ActivateLaser starts the particle effects and grows the beam toward 8, while TurnOffLaser stops
 * everything and AnimateLaserOff shrinks it to about 1. While active, trigger contact with tagged
 * objects cuts the beam to the target's distance and sends a hit message. Update regrows the beam
 * 0.2 seconds after the last hit.
 */
using UnityEngine;
using System.Collections;

public class LaserScript : MonoBehaviour {
	
	ParticleSystem start;
	private bool laserActive;
	/// <summary>
	/// Only one slot, so Update rotates at most the first live particle.
	/// </summary>
	ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1];
	
	/// <summary>
	/// Zero means no hit is pending regrowth.
	/// </summary>
	float timeHit;
	void Start () {
		start = GameObject.Find("WaterCannonBeginParticle01").particleSystem;
	}
	void ActivateLaser(){
		transform.parent.GetChild(0).GetChild(0).particleSystem.renderer.enabled = true;
		transform.parent.GetChild(0).GetChild(0).particleSystem.Play ();
		start.Play();
		laserActive = true;
		// Stops a running shrink so it does not fight the grow loop over the same scale.
		StopCoroutine("AnimateLaserOff");
		StartCoroutine ("AnimateLaser");
	}
	IEnumerator AnimateLaserOff(){
		float val = transform.parent.localScale.y;
		// From 8, 24 steps of 0.3 end at 0.8, just below 1.
		while (val > 1f) {
			val -= .3f;
			transform.parent.localScale = new Vector3 (1, val, 1);
			renderer.material.mainTextureScale = new Vector2 (.25f, val);
			yield return new WaitForSeconds (Time.deltaTime / 15);
		} 
		laserActive = false;
		transform.parent.GetChild(0).GetChild(0).particleSystem.Stop();
	}
	IEnumerator AnimateLaser(){
		float val = transform.parent.localScale.y;
		while (val < 8f) {
			val += .3f;
			transform.parent.localScale = new Vector3 (1, val, 1);
			renderer.material.mainTextureScale = new Vector2 (.25f, val);
			yield return new WaitForSeconds (Time.deltaTime / 15);
		} 
	}
	void TurnOffLaser(){
		start.Stop ();
		StopCoroutine ("AnimateLaser");
		transform.parent.GetChild(0).GetChild(0).particleSystem.Stop();
		transform.parent.GetChild(0).GetChild(0).particleSystem.renderer.enabled = false;
		laserActive = false;
		// Resets to 0.5, below the 1 that AnimateLaserOff stops at.
		transform.parent.localScale = new Vector3(1, 0.5f, 1);
	}
	void OnTriggerEnter(Collider other){
		if (laserActive) {
			if (other.tag == "Enemy" || other.tag == "BossEnemy" || other.tag == "Tenticle") {
				StopCoroutine ("AnimateLaser");
				// Uses only x and y, so a target 3 right and 4 up gives 5 and a beam scale of 5.3.
				float dist = Mathf.Sqrt ((other.transform.position.x - transform.parent.position.x) * (other.transform.position.x - transform.parent.position.x) + (other.transform.position.y - transform.parent.position.y) * (other.transform.position.y - transform.parent.position.y));
				transform.parent.localScale = new Vector3 (1, dist + .3f, 1);
				renderer.material.mainTextureScale = new Vector2 (.25f, dist);
				other.gameObject.SendMessage ("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver);
				timeHit = Time.time;
 			}
		}
	}
	void OnTriggerStay(Collider other){
		if (laserActive) {
			if (other.tag == "Enemy" || other.tag == "BossEnemy" || other.tag == "Tenticle") {
				float dist = Mathf.Sqrt ((other.transform.position.x - transform.parent.position.x) * (other.transform.position.x - transform.parent.position.x) + (other.transform.position.y - transform.parent.position.y) * (other.transform.position.y - transform.parent.position.y));
				transform.parent.localScale = new Vector3 (1, dist + .3f, 1);
				renderer.material.mainTextureScale = new Vector2 (.25f, dist);
				other.gameObject.SendMessage ("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver);
				timeHit = Time.time;
			}
		}
	}
	void Update(){
		if (laserActive) {
			int numParticles = transform.parent.GetChild(0).GetChild(0).particleSystem.GetParticles (particles);
			if (numParticles != 0) {
				// A grandparent z angle of 30 gives a particle rotation of 150.
				float newRot = 180 - transform.parent.parent.rotation.eulerAngles.z;
				
				particles [0].rotation = newRot;
				transform.parent.GetChild(0).GetChild(0).particleSystem.SetParticles (particles, 1);
			}
			// A hit at 2.0 restarts growth on the first frame after 2.2, and continued contact
			// keeps pushing timeHit forward.
			if(timeHit != 0 && timeHit + .2f < Time.time){
				timeHit = 0;
				StartCoroutine("AnimateLaser");
			}
		}
	}
}
