// Stand-in for the MOGA controller SDK (a device): disconnected unless the example or a test
// connects it. Its buttons read the engine's input under "moga " names, so a press shows
// for one frame as on the device.
using UnityEngine;

public static class Moga_Input
{
	public static bool isConnected { get; private set; }

	public static void Connect(bool connected) { isConnected = connected; }

	public static bool GetKeyDown(string button) { return isConnected && Input.GetKeyDown("moga " + button); }
	public static bool GetKeyUp(string button) { return isConnected && Input.GetKeyUp("moga " + button); }
	public static float GetAxis(string axis) { return isConnected ? Input.GetAxis("moga " + axis) : 0f; }
}
