/*
 * Each frame, steers this object's live particles toward the first object tagged Enemy by adding a
 * small in-plane velocity. Particles are left alone while no such object exists.
 */
using UnityEngine;

public class HomingSystem : MonoBehaviour {
	
	/// <summary>
	/// Holds at most 1000 particles, so any beyond that are not steered.
	/// </summary>
	ParticleSystem.Particle[] arrayOfParticles = new ParticleSystem.Particle[1000];
	
	void Start () {
		particleSystem.startSpeed = 5f;
	}
	
	void Update () {
		GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
		
		if(enemy != null){
			int numParticlesAlive = particleSystem.GetParticles(arrayOfParticles);
			
			Debug.Log(numParticlesAlive.ToString()+"###"+enemy.name);
			for (int i = 0; i < numParticlesAlive ; i++)
            {
				Vector3 direction = (enemy.transform.position - arrayOfParticles[i].position).normalized;
				direction = new Vector3(direction.x,direction.y,0);
				arrayOfParticles[i].velocity += direction * Time.deltaTime*2;//homing particle speed
            }
			particleSystem.SetParticles(arrayOfParticles, numParticlesAlive); //update particles
		}
	}
}
