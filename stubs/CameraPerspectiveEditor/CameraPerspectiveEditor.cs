// Stand-in for the Camera Perspective Editor asset's component (a plain field; no effect on the camera).
using UnityEngine;

public class CameraPerspectiveEditor : MonoBehaviour
{
	public Vector2 positionShift;
}
