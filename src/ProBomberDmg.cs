/*
 * Passes particle hits on a child part to the parent's ChildCollision as [own name, other's tag],
 * ignoring repeats for 0.01 seconds.
 */
using UnityEngine;
using System.Collections;

public class ProBomberDmg : MonoBehaviour {

	private bool hit = false;

	private Material originalMat;

	IEnumerator OnParticleCollision(GameObject other){
		if (!hit) {
			hit = true;
			string[] par=new string[2];
			par[0]=transform.name;
			par[1]=other.tag;
			transform.parent.SendMessage("ChildCollision",par);
			yield return new WaitForSeconds(0.01f);
			hit = false;
		}
		yield return new WaitForSeconds(0.00001f);
	}
}
