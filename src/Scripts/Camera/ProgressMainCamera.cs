/*
 * Positions the main camera every LateUpdate according to cameraMode: an orbit around target with
 * four mirrored views and a dialog view, a timed close-up on a character that falls back to normal
 * mode, a fixed shot around a victory pivot, and a boss view. The public Set methods switch modes
 * and reset shared state such as dtChangeCamera, direction and the shake timer, which LateUpdate
 * then reads. In most modes a height offset eases toward camHeightTarget and is written to the
 * CameraPerspectiveEditor's positionShift.y. Camera moves and shake run on unscaled time, so the
 * slow motion requested through ProgressManager does not slow them.
 */
using UnityEngine;

public class ProgressMainCamera : MonoBehaviour
{
	
	public Transform target;
	public Vector3 direction;
	/// <summary>
	/// Normalized direction captured in Start; the four normal views are mirrors of it.
	/// </summary>
	public Vector3 orgDir;
	/// <summary>
	/// Start point of the current direction blend; SetNormalCamera saves the outgoing direction
	/// here so LateUpdate can slerp away from it.
	/// </summary>
	public Vector3 ingDirection;
	public float distance;
	private Transform myTransform; 

	private float m_shakeTime;
	private float m_shakePower;
	private float m_shakeDecay;

	public CameraMode cameraMode;
	/// <summary>
	/// Saved in Start so views that hide the player layer can restore the full mask.
	/// </summary>
	private int cullingMask_Orginal;
	/// <summary>
	/// Index of the normal view, wrapped from 3 back to 0 by ChangeCamera; it also decides which
	/// stage sides are hidden.
	/// </summary>
	public int curCameraNum = 1;

	public bool isTestMode;
	public Vector3 winingCamPivot = Vector3.zero;
	public Vector3 testModePosition;
	public GameObject objRain;
	public GameObject objSnow;

	public Vector3 characterCameraPivot;
	public Transform characterCameraTarget;
	public Vector3 characterCameraDir;
	public float characterCameraDistance = 14f;
	/// <summary>
	/// Progress of the current transition, used as the Slerp factor in character and normal modes
	/// and reset to 0 when a new view is set.
	/// </summary>
	public float dtChangeCamera;
	public float nRotation;

	public float speed= 1.0f;
	public float autoRotationSpeed= 0.05f;
	public float damper= 0.03f;
	public float leadOutMultiplier = 0.03f;
	public float moveMag;
	private float rotateStopTime;
	private float startPosition;
	private float endPosition;
	private CameraPerspectiveEditor camEditor;
	/// <summary>
	/// Eased height offset that moves toward camHeightTarget at 14 units per unscaled second.
	/// </summary>
	private float camHeightCur;
	private float camHeightTarget; 

	//test value
	public Vector3 testTargetVector;
	public Vector3 testCamPosition;
	public Vector3 testSkillShot;
	public float testDurationSlow;
	public float testSlowFactor;
	public Vector3 testSkillCharPos;

	void Start()
	{
		camEditor = GetComponent<CameraPerspectiveEditor>();
		myTransform = transform;
		// Normalized before it is copied, so orgDir and its mirrored views have unit length and
		// distance alone sets how far away the camera sits.
		direction.Normalize ();

		ingDirection = orgDir = direction;

		cullingMask_Orginal = Camera.main.cullingMask;
	}

	void LateUpdate()
	{
		if( cameraMode == CameraMode.characterShot)
		{
			// Steps the height toward its target and clamps on arrival so it cannot overshoot;
			// going from 0 to a target of 7 takes 0.5 unscaled seconds.
			if( camHeightTarget < camHeightCur )
			{
				camHeightCur -= Time.unscaledDeltaTime * 14f;
				
				if( camHeightCur <= camHeightTarget)
				{
					camHeightCur = camHeightTarget;
				}
				
				camEditor.positionShift.y = camHeightCur;
			}
			else if( camHeightTarget > camHeightCur )
			{
				camHeightCur += Time.unscaledDeltaTime * 14f;
				
				if( camHeightCur >= camHeightTarget)
				{
					camHeightCur = camHeightTarget;
				}
				
				camEditor.positionShift.y = camHeightCur;
			}
			
			Vector3 targetPosition = characterCameraTarget.position + testSkillShot;
			Vector3 normalizedPos = targetPosition + (characterCameraDir * characterCameraDistance);
			// dtChangeCamera is the Slerp factor against the camera's current position each frame,
			// so the camera chases the moving goal instead of interpolating once between fixed
			// ends.
			myTransform.position = Vector3.Slerp( myTransform.position, normalizedPos, dtChangeCamera );
			myTransform.LookAt( targetPosition );
			
			// Rises by 0.15 per unscaled second, so the shot lasts 0.27 / 0.15 = 1.8 seconds;
			// normal mode then continues its direction blend from 0.27.
			dtChangeCamera += Time.unscaledDeltaTime * 0.15f ;
			if( dtChangeCamera >=  0.27f )
			{
				cameraMode = CameraMode.normal;
			}
			return;
		}
		else if( cameraMode == CameraMode.normal )
		{
			if( camHeightTarget < camHeightCur )
			{
				camHeightCur -= Time.unscaledDeltaTime * 14f;

				if( camHeightCur <= camHeightTarget)
				{
					camHeightCur = camHeightTarget;
				}

				camEditor.positionShift.y = camHeightCur;
			}
			else if( camHeightTarget > camHeightCur )
			{
				camHeightCur += Time.unscaledDeltaTime * 14f;
				
				if( camHeightCur >= camHeightTarget)
				{
					camHeightCur = camHeightTarget;
				}
				
				camEditor.positionShift.y = camHeightCur;
			}

			UpdateDragToRotation();
			
			if( isTestMode == false )
			{
				Camera.main.nearClipPlane = 2.5f;
				
				// Blends only the horizontal part of the direction and keeps the destination's
				// vertical component; the blend takes 0.5 seconds because dtChangeCamera rises by
				// 2 per unscaled second.
				if( dtChangeCamera <= 1f )
				{
					Vector3 curDirection = ingDirection;
					curDirection.y = 0;
					Vector3 destDirection = direction;
					destDirection.y = 0;
					curDirection = Vector3.Slerp( curDirection, destDirection, dtChangeCamera );
					curDirection.y = direction.y;
					dtChangeCamera += Time.unscaledDeltaTime * 2f;
					myTransform.position = target.position + curDirection * distance;
				}
				else
				{
					ingDirection = direction;
					myTransform.position = target.position + (ingDirection * distance);
				}
				
				// Shake starts only after the blend ends, and while it lasts LookAt is skipped, so
				// the previous orientation holds and only the position jitters.
				if(m_shakeTime > 0f && dtChangeCamera >= 1f)
				{
					myTransform.position += updateShake();
				}
				else
				{
					myTransform.LookAt( target.transform.position + testTargetVector );
				}
			}
			else
			{
				if(m_shakeTime > 0f)
				{
					// Resets to the stored position first so shake offsets do not pile up from
					// frame to frame; when not shaking, the current position is recorded instead.
					myTransform.position = testModePosition;
					myTransform.position += updateShake();
				}
				else
				{
					testModePosition = myTransform.position;
				}
			}
		}
		else if( cameraMode == CameraMode.wining )
		{
			if( camHeightTarget < camHeightCur )
			{
				camHeightCur -= Time.unscaledDeltaTime * 14f;
				
				if( camHeightCur <= camHeightTarget)
				{
					camHeightCur = camHeightTarget;
				}
				
				camEditor.positionShift.y = camHeightCur;
			}
			else if( camHeightTarget > camHeightCur )
			{
				camHeightCur += Time.unscaledDeltaTime * 14f;
				
				if( camHeightCur >= camHeightTarget)
				{
					camHeightCur = camHeightTarget;
				}
				
				camEditor.positionShift.y = camHeightCur;
			}

			Camera.main.nearClipPlane = 2.5f;
			myTransform.position = winingCamPivot + (direction * distance);
			myTransform.LookAt( winingCamPivot );
		}
		else if( cameraMode == CameraMode.boss )
		{
			camEditor.positionShift.y = 0;

			// Sits 10 units along direction from a point 4.3 above the target, whatever distance
			// holds.
			Vector3 targetPosition = target.position + new Vector3(0, 4.3f , 0);
			myTransform.position = targetPosition + (direction * 10f);

			if(m_shakeTime > 0f)
			{
				myTransform.position += updateShake();
			}
			else
			{
				myTransform.LookAt( targetPosition );
			}
		}
		else if( cameraMode == CameraMode.eDialog )
		{
			Vector3 targetPosition = target.position + new Vector3(0, 4.3f , 0);
			myTransform.position = targetPosition + (direction * 10f);

			myTransform.LookAt( targetPosition );
		}
	}

	/// <summary>
	/// Starts a character close-up from a fixed low side angle, with the height offset set to zero.
	/// </summary>
	public void SetCharacterCameraAcending(Transform _character, int CharacterID = 0)
	{
		cameraMode = CameraMode.characterShot;
		dtChangeCamera = 0;

		characterCameraTarget = _character;
		characterCameraDistance = 10;

		characterCameraDir.x = -0.5F;
		characterCameraDir.y = 0.2F;
		characterCameraDir.z = 0.1F;
		characterCameraDir.Normalize();

		camEditor.positionShift.y = 0;
	}

	public void SetCharacterCamera(Transform _character, int CharacterID = 0)
	{
		cameraMode = CameraMode.characterShot;
		dtChangeCamera = 0;

		characterCameraTarget = _character;
		characterCameraDistance = 10;

		// Keeps the z of the normal direction plus testSkillCharPos.z, while x and y come straight
		// from testSkillCharPos.
		characterCameraDir = direction;
		characterCameraDir.x = testSkillCharPos.x;
		characterCameraDir.y = testSkillCharPos.y;
		characterCameraDir.z += testSkillCharPos.z;
		characterCameraDir.Normalize();

		// Clears the shake so it does not resume when the shot hands back to normal mode.
		m_shakeTime = 0;
		camEditor.positionShift.y = camHeightCur;

		ProgressManager.instance.SetTimeScale(testSlowFactor, testDurationSlow);
	}

	public void ResetGame()
	{
		// Reloads the scene that is currently loaded.
		Application.LoadLevel (Application.loadedLevel);
	}

	public void SetWiningCamera(Vector3 _center)
	{
		winingCamPivot = _center;
		cameraMode = CameraMode.wining;
	}

	public void SetNormalCamera()
	{

		cameraMode = CameraMode.normal;
		// The id overload sets distance to 26, so it must run before the next assignment, which
		// replaces that with 24.
		SetNormalCamera (curCameraNum);

		distance = 24f;
		m_shakeTime = 0f;

		camEditor.positionShift.y = camHeightCur;
		Camera.main.cullingMask = cullingMask_Orginal;
	}

	public void SetDialogEventCamera()
	{
		Camera.main.cullingMask = cullingMask_Orginal;
		// Changes direction, distance and look offset only; cameraMode and curCameraNum stay as
		// they are.
		SetNormalCamera (4);
	}

	public void SetCameraHeight(float _reposition = 0f)
	{
		// Only sets the goal; LateUpdate eases the actual offset toward it.
		camHeightTarget = _reposition;
	}

	public void SetBossWarningCamera()
	{
		direction = new Vector3 (0.5f, 0.1f, 0f);
		direction.Normalize ();
		cameraMode = CameraMode.boss;

		distance = 4f;
		// Clears the player character layer bit, so the boss view shows no player characters until
		// SetNormalCamera restores the saved mask.
		Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer ("PlayerCharacterLayer"));
		ProgressManager.instance.HideStage_Left (true);
		ProgressManager.instance.HideStage_Right (true);
		ProgressManager.instance.HideStage_Top (true);
	}

	public void SetNormalCamera(int _id)
	{
		// Zeroing dtChangeCamera and saving the old direction in ingDirection make LateUpdate
		// blend from the previous view.
		dtChangeCamera = 0f;
		ingDirection = direction;
		m_shakeTime = 0;

		direction = orgDir;
		distance = 26;
		testTargetVector = new Vector3 (0, 3f, 0);
		// Ids 0 to 3 mirror orgDir across x, z or both to give four views around the target; 4 is
		// a closer fixed view; any other id keeps orgDir.
		switch (_id) 
		{
		case 0:
			direction = new Vector3(orgDir.x, orgDir.y, orgDir.z);
			break;
		case 1:
			direction = new Vector3(-orgDir.x, orgDir.y, orgDir.z);
			break;
		case 2:
			direction = new Vector3(-orgDir.x, orgDir.y, -orgDir.z);
			break;
		case 3:
			direction = new Vector3(orgDir.x, orgDir.y, -orgDir.z);
			break;
		case 4:
			direction = new Vector3(-0.62f, 0.71f, -0.299f);
			distance = 12;
			testTargetVector = new Vector3(0, 3.6f, -0.96f);
			break;
		}

		// Hidden sides follow curCameraNum, not _id, so view 4 keeps the hiding of the current
		// normal view.
		if (curCameraNum <= 1) 
		{
			ProgressManager.instance.HideStage_Left (false);
			ProgressManager.instance.HideStage_Right (true);
			ProgressManager.instance.HideStage_Top (false);
		}
		else 
		{
			ProgressManager.instance.HideStage_Left (true);
			ProgressManager.instance.HideStage_Right (false);
			ProgressManager.instance.HideStage_Top (false);
		}

	}

	public void ChangeCamera()
	{
		curCameraNum++;

		if (curCameraNum > 3) 
		{
			curCameraNum = 0;
		}

		SetNormalCamera (curCameraNum);
	}
	
	public void setShakeCamera(float _time, float _power, float _speed = 20f)
	{
		m_shakePower = _power;
		m_shakeTime = _time;
		// Power falls linearly to zero over _time; power 0.5 for 0.25 seconds gives a decay of 2
		// per second, leaving 0.3 after 0.1 seconds.
		m_shakeDecay = _power/_time;
	}

	private Vector3 updateShake()
	{
		if (m_shakeTime <= 0)
			return Vector3.zero;

		if(m_shakeTime > 0f)
		{
			Vector3 retValue = Vector3.zero ;
			
			// Each call returns a fresh random offset on x and y and also counts the timer down,
			// so calling it more than once a frame would shorten the shake.
			retValue.x = Random.Range( -m_shakePower, m_shakePower );
			retValue.y = Random.Range( -m_shakePower, m_shakePower );
			
			m_shakeTime -= Time.unscaledDeltaTime;
			m_shakePower -= m_shakeDecay * Time.unscaledDeltaTime;
			
			if(m_shakePower < 0f) m_shakePower = 0f;
			
			return retValue;
		}
		
		return Vector3.zero;
	}
	
	public void SetWeather(int _type)
	{
		// Values other than the three weather types leave both effects unchanged.
		switch( _type )
		{
		case (int)progressWeatherType.Sunny:
			objRain.SetActive(false);
			objSnow.SetActive(false);
			break;
			
		case (int)progressWeatherType.Snow:
			objRain.SetActive(false);
			objSnow.SetActive(true);
			break;
			
		case (int)progressWeatherType.Rainy:
			objSnow.SetActive(false);
			objRain.SetActive(true);
			break;
		}
	}

	void UpdateDragToRotation()
	{
		UpdateDragToRotation_ForTouch ();
	}

	/// <summary>
	/// On any frame the pointer stays still, start catches up with end, so moveMag reflects the
	/// drag since the last pause.
	/// </summary>
	void UpdateDragToRotation_ForMouse()
	{
		if (Input.GetMouseButtonDown (0)) 
		{
			startPosition = endPosition = Input.mousePosition.x;
		}
		else if (Input.GetMouseButton (0)) 
		{
			if(endPosition != Input.mousePosition.x)
			{
				endPosition = Input.mousePosition.x;
			}
			else
			{
				startPosition = endPosition;
			}
		}
		else if (Input.GetMouseButtonUp (0)) 
		{
			startPosition = endPosition;
		}
		
		if (startPosition != endPosition) 
		{
			rotateStopTime = Time.time;
			moveMag = (endPosition - startPosition) * speed;
		}
		else
		{
			moveMag = 0f;
		}
	}

	/// <summary>
	/// Reads input only when exactly one touch is down; with no touches moveMag keeps its last
	/// value.
	/// </summary>
	void UpdateDragToRotation_ForTouch()
	{
		if( Input.touchCount == 1)
		{
			Touch one = Input.touches[0];
			
			if( one.phase == TouchPhase.Began )
			{
				startPosition = endPosition = one.position.x;
			}
			else if( one.phase == TouchPhase.Moved )
			{
				// endPosition stays at the touch-down x, so dragging right makes moveMag negative.
				startPosition = one.position.x;
			}
			else if( one.phase == TouchPhase.Stationary || one.phase == TouchPhase.Ended )
			{
				startPosition = endPosition;
			}
			
			if (startPosition != endPosition) 
			{
				rotateStopTime = Time.time;
				moveMag = (endPosition - startPosition) * speed;
			}
			else
			{
				// Outside a drag, moveMag is scaled by damper and eased toward 0.5; the factor
				// clamps at 1 after 1 / leadOutMultiplier seconds since the last drag, about 33
				// seconds with 0.03.
				moveMag = Mathf.Lerp( moveMag * damper, 0.5f, (Time.time -rotateStopTime) * leadOutMultiplier);
			}
		}
	}
}
