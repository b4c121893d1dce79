/*
 * Each frame, sets this object's uniform local scale to ProgressManager's
 * CommonTween_CurrentScale, so every object using it scales together.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class ProgressUICommonScale : MonoBehaviour
{
	private Transform myTransform;

	private Vector3 curScaled = default(Vector3);

	private void Start()
	{
			this.myTransform = base.transform;
	}

	private void Update()
	{
			this.curScaled.x = ProgressManager.instance.CommonTween_CurrentScale;
			this.curScaled.y = ProgressManager.instance.CommonTween_CurrentScale;
			this.curScaled.z = ProgressManager.instance.CommonTween_CurrentScale;
			this.myTransform.localScale = this.curScaled;
	}

}
