/*
 * Once the transition clip is set to play backwards, it loads LoadingScene, then
 * LoadingManager.nextLevel from there.
 */
using UnityEngine;

public class LoadingScreenTransition : MonoBehaviour {
	private void Transition() {
		if (animation["transition"].speed < 0)
		{
			if (Application.loadedLevelName != "LoadingScene")
			{
				Application.LoadLevel("LoadingScene");
			}
			else
			{
				Application.LoadLevel( LoadingManager.nextLevel );
			}
		}
	}
}
