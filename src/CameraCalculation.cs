using UnityEngine;

public class CameraCalculation
{
	// Centres the camera on the board.
	public void CameraOrtAndPosition (int width)
	{
		var centre = (width - 1) / 2f;
		Camera.main.transform.position = new Vector3 (centre, centre, -10);
		Camera.main.orthographicSize = width;
	}
}
