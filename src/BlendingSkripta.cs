/*
 * Cross-fades a renderer's material between textures in an endless cycle, using a texture set
 * chosen in Awake from LevelManager.Stage: above 20 uses set3 and shows the Moon object, above 10
 * uses set2, otherwise set1.
 */
using UnityEngine;

public class BlendingSkripta : MonoBehaviour
{
	private float r;

	public Texture[] teksture;

	public float step = .01f;
	public float loopduration = 10f;
	

	private int counter = 1;

	void Awake()
	{
		PlayerScript p = GameObject.Find("pivot").GetComponent<PlayerScript>();
		if(LevelManager.Stage > 20)
		{
            GameObject.Find("Moon").renderer.enabled = true;
            GameObject.Find("Moon").animation.enabled = true;
			teksture = p.set3;
		}
		else if(LevelManager.Stage > 10)
		{
			teksture = p.set2;
		}
		else
		{
			teksture = p.set1;
		}
	}
	// Use this for initialization
	void Start ()
	{
		// Both blend slots need a texture.
		if ( teksture.Length < 2 )
			throw new System.Exception();

		transform.renderer.material.SetTexture("_MainTex1", teksture[0]);
		transform.renderer.material.SetTexture("_MainTex2", teksture[1]);
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// r bounces between 0 and 1 and step flips sign at each end. With three textures counter
		// goes 1, 2, 0, so _MainTex1 gets texture 2, then _MainTex2 gets texture 0.
		if (r > 1)
		{
			counter = (counter + 1) % teksture.Length;

			transform.renderer.material.SetTexture("_MainTex1", teksture[counter]);
			step = -step;
		}

		if (r < 0)
		{
			counter = (counter + 1) % teksture.Length;
			transform.renderer.material.SetTexture("_MainTex2", teksture[counter]);
			step = -step;
		}
		
		r += step;
		renderer.material.SetFloat("_Blend",r);

	}
}
