/*
 * Rotates and moves this object from touch input every frame: two or more touches dolly it along
 * its forward axis by the change in finger spacing, and one touch turns it and tilts it within 60
 * degrees either way.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    float rotationY = 0;
    public Vector3 target;

	bool m_bZoom = false;
	float vOldDist = 0.0f;

	// Use this for initialization
	void Start ()
	{
        target = new Vector3( 6, 0, 0 );
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if( Input.touchCount >= 2)
		{
			Vector3 vBegin = Input.GetTouch(0).position;
			Vector3 vEnd = Input.GetTouch(1).position;

			float vDist = Vector3.Distance(vBegin, vEnd);

			// The first two-finger frame only stores the spacing, so zoom starts at zero; e.g.
			// fingers spreading from 300 to 320 pixels then moves it 2 units forward.
			if ( m_bZoom == false)
			{
				m_bZoom = true;
				vOldDist = vDist;
			}
			else
			{
				Vector3 vForward = transform.forward;

				float zoom = (vDist - vOldDist) / 10.0f;

				transform.localPosition = transform.localPosition + vForward * zoom;

				vOldDist = vDist;
			}
		}
		else if (Input.touchCount > 0 )
		{
            Debug.Log("Touch Event");
            Vector3 vDelta = Input.GetTouch(0).deltaPosition;

            float rotationX = transform.localEulerAngles.y + vDelta.x;
            rotationY += vDelta.y;
            rotationY = Mathf.Clamp(rotationY, -60, 60);

            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);

            // Clearing the flag when fewer than two touches remain makes the next pinch store a
            // fresh starting spacing.
            m_bZoom = false;
        }
		else
		{
			m_bZoom = false;
		}

	}
}
