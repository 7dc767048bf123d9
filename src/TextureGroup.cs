using UnityEngine;

// For Improved Footsteps 
[System.Serializable]
public class TextureGroup 
{
        // Texture group
	public string name;
	/// <summary>
	/// The footstep system matches these to the surface texture by name only.
	/// </summary>
	public Texture2D[] textures; 

        // Footstep sounds
	public AudioClip[] moveClips;

        // Jump sounds
	public AudioClip[] jumpClips;

        // Landing sounds
	public AudioClip[] landingClips;
}
