using UnityEngine;

/// <summary>
/// Makes Start and Update run in the editor as well as in play mode.
/// </summary>
[ExecuteInEditMode]
public class FPSParticleSystemScaler : MonoBehaviour
{
	public float particlesScale = 1.0f;
	float oldScale;
	// Use this for initialization
	void Start()
	{
		oldScale = particlesScale;
	}

	// Update is called once per frame
	void Update()
	{
	}
}
