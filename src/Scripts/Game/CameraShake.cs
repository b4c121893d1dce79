/*
 * Shakes the main camera once after an optional delay. The first frame after the delay saves the
 * camera's pose. Each later frame jitters position and rotation around that pose, with strength
 * falling linearly to zero over timeShake seconds. When time runs out, the pose is restored and
 * the component stays idle.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{

    private Vector3 originPosition;
    private Quaternion originRotation;
    public float intensity = 1.0f;
    public float timeShake = 1.0f;
    private float time_remain = 1.0f;
    private bool bActive = true;
    public float timeDelay;
    private bool bInitData = false;

    void Start()
    {
        time_remain = timeShake;
        bActive = true;
    }

    void Update()
    {
        if (!bActive)
        {
            return;
        }

        if (timeDelay > 0)
        {
            timeDelay -= Time.deltaTime;
            return;
        }

        // Saving the pose here rather than in Start records where the camera is once the delay has
        // ended.
        if (bInitData == false)
        {
            bInitData = true;
            time_remain = timeShake;

            originPosition = Camera.main.transform.position;
            originRotation = Camera.main.transform.rotation;
        }

        time_remain -= Time.deltaTime;
        if (time_remain <= 0)
        {
            bActive = false;
            Camera.main.transform.position = originPosition;
            Camera.main.transform.rotation = originRotation;
        }
        else
        {
            // Strength shrinks with remaining time; e.g. intensity 1, timeShake 1 and 0.25 seconds
            // left gives offsets up to 0.25 units.
            float shakePower = time_remain / timeShake * intensity;
            Camera.main.transform.position = originPosition + Random.insideUnitSphere * shakePower;
            Camera.main.transform.rotation = new Quaternion(
                originRotation.x + Random.Range(-shakePower, shakePower) * .2f,
                originRotation.y + Random.Range(-shakePower, shakePower) * .2f,
                originRotation.z + Random.Range(-shakePower, shakePower) * .2f,
                originRotation.w + Random.Range(-shakePower, shakePower) * .2f);
        }
    }
}
