using UnityEngine;

/// <summary>
/// The scene to load after LoadingScene, and the scene that was left last. As the script of
/// LoadingScene it makes the second hop: the loading overlay fades in and is kept for the next scene
/// to fade out, and the transition clip runs backwards, so LoadingScreenTransition loads nextLevel.
/// </summary>
public class LoadingManager : MonoBehaviour
{
	static string next;
	public static string previousLevel;
	/// <summary>Each scene sets it just before it leaves, so the scene it is set in becomes the previous one.</summary>
	public static string nextLevel { get { return next; } set { previousLevel = Application.loadedLevelName; next = value; } }

	void Start()
	{
		DontDestroyOnLoad(GameObject.Find("killHim"));
		DontDestroyOnLoad(GameObject.Find("TextLoading"));
		GameObject.Find("killHim").animation["FadeStuff"].speed = 1;
		GameObject.Find("killHim").animation.Play("FadeStuff");
		GameObject.Find("TextLoading").animation["FadeStuff"].speed = 1;
		GameObject.Find("TextLoading").animation.Play("FadeStuff");
		GameObject.Find("quadLoading").animation["transition"].speed = -1;
		GameObject.Find("quadLoading").animation["transition"].normalizedTime = 1;
		GameObject.Find("quadLoading").animation.Play("transition");
	}
}
