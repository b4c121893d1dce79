using UnityEngine;

// 이펙트 묶음: 등록된 파티클 오브젝트들을 처음부터 다시 켠다
public class ParticleController : MonoBehaviour
{
	public GameObject[] particles = new GameObject[0];

	public void PlayParticles()
	{
		for (int i = 0; i < particles.Length; i++)
		{
			// Switching off first makes objects that are already active restart.
			particles[i].SetActive(false);
			particles[i].SetActive(true);
		}
	}
}
