/*
 * Keeps one persistent object named NotificationManager across scene loads and passes notification
 * requests to Android by calling methods on the current Unity player activity.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour {

	private void Awake (){
		transform.name = "NotificationManager";
		DontDestroyOnLoad (gameObject);
	}
	public static void SendNotification ( string notificationText, float seconds, int notificationCode) {
		// Both using blocks dispose their Java references when the call returns, so each call
		// looks up the activity again.
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using(AndroidJavaObject jo = 
			       jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				jo.Call ("SendNotification", notificationText, seconds, notificationCode);
			}
		}
	}

	public static void CancelNotification (int notificationCode) {
		using(AndroidJavaClass jc = 
		      new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using(AndroidJavaObject jo = 
			      jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				jo.Call ("CancelNotification", notificationCode);
			}
		}
	}
}
