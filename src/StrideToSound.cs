using UnityEngine;

// For Improved Footsteps
[System.Serializable]
public class StrideToSound 
{
        // Stride variables
	public string name;
	public float strideLength;
	/// <summary>
	/// CheckFoot compares neighbouring entries, so entries are expected in rising maxStrideSpeed.
	/// </summary>
	public float maxStrideSpeed;

        // Array of texture that the mapstridetosound will act based on
	public TextureGroup[] textureGroups;
}
