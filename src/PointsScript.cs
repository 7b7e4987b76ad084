using UnityEngine;

/// <summary>
/// The points prefab that a killed enemy leaves where it died: TheStart shows the points it is sent
/// on its text, which goes away after a second.
/// </summary>
public class PointsScript : MonoBehaviour {
	void TheStart(float points) {
		GetComponent<TextMesh>().text = ((int)points).ToString();
		Destroy(gameObject, 1f);
	}
}
