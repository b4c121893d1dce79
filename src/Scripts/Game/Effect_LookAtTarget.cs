/*
 * Turns the object each frame toward a point that eases toward _target's position, so it follows
 * with a lag set by _speed.
 */
using UnityEngine;

public class Effect_LookAtTarget : MonoBehaviour
{
    [SerializeField] private Transform _target;
    private Vector3 _lookAtTarget;

    [SerializeField]
    private float _speed = 0.5f;

 
    private void Update() {
        _lookAtTarget = Vector3.Lerp(_lookAtTarget, _target.position, Time.deltaTime * _speed);
 
        transform.LookAt (_lookAtTarget);
    }
}
