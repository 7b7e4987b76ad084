// Stand-in for the MOGA controller SDK (a device): the manager object the scripts find as
// "MogaControllerManager" in every scene, naming player one's buttons and axes.
using UnityEngine;

public class Moga_ControllerManager : MonoBehaviour
{
	public string p1ButtonA = "A";
	public string p1ButtonB = "B";
	public string p1ButtonX = "X";
	public string p1ButtonY = "Y";
	public string p1ButtonStart = "Start";
	public string p1ButtonDPadLeft = "DPadLeft";
	public string p1ButtonDPadRight = "DPadRight";
	public string p1AxisHorizontal = "Horizontal";
	public string p1AxisVertical = "Vertical";

	void Awake()
	{
		name = "MogaControllerManager";
		DontDestroyOnLoad(gameObject);
	}
}
