/*
 * Moves and spins the transform it sits on, which is cached in Start, so the methods need Start to
 * have run. ChangeLayers recursively assigns one layer to a GameObject and all its descendants.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class ProgressUIModelController_Player : MonoBehaviour
{
	private Vector3 bufferVector3 = default(Vector3);

	private Transform myTransform;

	private void Start()
	{
		this.myTransform = base.transform;
	}

	private void Update()
	{
	}

	public void InitCharacter(int _costumeID)
	{
		this.myTransform.position = new Vector3(0f, 0.4f, 16f);
	}

	public void InitCharacter(int _charID, int _helmet, int _armor, int _weapon)
	{
	}

	public void SetRotation(float _added)
	{
			this.bufferVector3.x = 0f;
			this.bufferVector3.y = _added;
			this.bufferVector3.z = 0f;
			this.myTransform.eulerAngles += this.bufferVector3;
	}

	public static void ChangeLayers(GameObject go, int layer)
	{
			go.layer = layer;
			foreach (Transform child in go.transform)
			{
				ProgressUIModelController_Player.ChangeLayers(child.gameObject, layer);
			}
	}

}
