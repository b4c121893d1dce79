/*
 * A MonoBehaviour whose Start and Update are both empty, so attaching it adds no behaviour to its
 * GameObject.
 */
using UnityEngine;

public class ProgressToggleHelmetController : MonoBehaviour 
{
	//[ Controller ]--------------------
	#region Controller
	#endregion
	//[ Member Variable ]--------------------
	#region Member_Variable
	#endregion
	//[ Inner method ]--------------------
	#region Unity_Method
	void Start () 
	{
	
	}

	void Update () 
	{
	
	}
	#endregion
	//[ External method ]--------------------
	#region External_Method
	#endregion
	//[ User-defined method ]--------------------
	#region User-defined_Method
	#endregion
}
