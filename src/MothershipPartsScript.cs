/*
 * Passes particle hits on this part up to its grandparent as a "ChildCollision" message carrying
 * the part's name and the colliding object's tag, and stores a weapon damage value through a
 * getter and setter.
 */
using UnityEngine;
using System.Collections;


public class MothershipPartsScript : MonoBehaviour {
	
	
	
	private bool hit = false;
	private GameObject stuntxt;
	private GameObject insttext;
	private GameObject cann;
	public GameObject expPreff;
	private int WeaponDmg = 0;
	
	public int getWeaponDmg(){
		return WeaponDmg;
	}
	
	public void setWeaponDmg(int val){
		WeaponDmg = val;
	}
	
	public void SuperIce(){}
	
	// Use this for initialization
	void Start () {
		
	}
	
	
	IEnumerator OnParticleCollision (GameObject other) {
		if(!hit){
			// Any further particle collisions are ignored until the flag clears about 0.01 seconds
			// later.
			hit = true;
			string[] par  = new string[2];
			par[0] = transform.name;
			par[1] = other.tag;		
			// This needs a parent and a grandparent in the hierarchy.
			transform.parent.parent.SendMessage("ChildCollision",par);
			yield return new WaitForSeconds(.01f);
			hit = false;
		}
		yield return new WaitForSeconds(.00001f);
	}	
	
	
}
