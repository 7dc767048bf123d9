/*
 * Picks and plays footstep, jump and landing sounds for a moving object. Each frame
 * AdvFootstepSystem measures speed from how far the transform moved and picks a stride band from
 * mapStrideToTextureGroups. Once the object has covered that band's strideLength, or has just left
 * or reached the ground, it raycasts down for the surface texture. That texture comes from terrain
 * splat weights or a renderer's main texture, and it selects a TextureGroup whose clips go to a
 * FootStepSoundController, which spreads them over the child AudioSources. Nothing plays until
 * initialSilence seconds into the level.
 */
using UnityEngine;

// For Improved Footsteps
public enum ChoiceType {Strongest, Weighted}

// Tools for handling the footstep sound
class FootStepSoundController 
{
	public FootStepSoundController (Transform t, AudioSource[] asrcs)
	{
		trans = t;
		audioSources = asrcs;
		if (asrcs.Length > 0)
		{
			// The first source's volume becomes the base that PickAndPlay scales and varies; with
			// no sources it stays 1.
			originalVolume = asrcs [0].volume;
		}
	}

        // Tools for getting the available footstep controller to play based on the avaiable one
	public bool Step(AudioClip clip, float volume)
	{
		bool played = false;
		int i = 0;
		if (audioSources == null) {
			return false;
		}
		// Scans every source once, starting at whichAudio, and takes the first idle one; with 3
		// sources and whichAudio 2 the order is 2, 0, 1. With an empty array nothing is found and
		// the warning is logged.
		for (int n = 0; n < audioSources.Length; n++) {
			i = (n + whichAudio) % audioSources.Length;
			if (!audioSources [i].isPlaying) {
				played = true;
				// whichAudio moves on by one from where the scan started, not past the chosen
				// source.
				whichAudio++;
				whichAudio %= audioSources.Length;
				break;
			}
		}
		if (played) {
			audioSources [i].clip = clip;
			audioSources [i].PlayOneShot (clip, volume);
			// lastPos is where the last sound played; CheckFoot measures stride distance from it,
			// so a failed play leaves the next step due at once.
			lastPos = trans.position;
		} else {
			Debug.LogWarning ("AdvancedFootstepSystem: Out of available audio sources, consider adding more Foot Audio Objects");
		}
		return played;
	}

	public AudioSource[] audioSources;
	/// <summary>
	/// Index of the last picked clip, shared by every clip array, for nonConsecutive.
	/// </summary>
	public int lastClipIndex = -1;
	public Vector3 lastPos;
	public int whichAudio = 0;
	public Transform trans;
	/// <summary>
	/// In singleFoot mode this is true while the downward ray hits ground; a step plays only on the
	/// change from false to true.
	/// </summary>
	public bool footGrounded;
	public float originalVolume = 1;
}

// Requires: Attach to root of foot, pelvis bone, or player controller.
// Determines whether to play footsteps
public class AdvFootstepSystem : MonoBehaviour 
{
	public float maxCheckLength = 1.2f;
	public float minVelocity = 0.01f;
	public float initialSilence = 1;
	public StrideToSound[] mapStrideToTextureGroups;
	public ChoiceType choiceType = ChoiceType.Strongest;
	public AudioClip[] defaultMoveClips;
	public AudioClip defaultJumpClip;
	public AudioClip defaultLandClip;
	public bool singleFoot = false;
	public bool nonConsecutive;
	public float volumeVariance = 0;
	public bool fasterIsLouder = false;

	private Vector3 footLastPos;
	private Vector3 playerLastPos;
	private float curVelocity;
	/// <summary>
	/// Top of the fasterIsLouder speed range: stays 1 unless Start raises it to the largest
	/// maxStrideSpeed, e.g. 9 for bands 2, 5, 9.
	/// </summary>
	private float maxVelocityGiven = 1;

	private FootStepSoundController footController;
	private CharacterController charController;
	private bool wasGrounded = false;

	void Start () 
	{
		footController = new FootStepSoundController(transform, GetComponentsInChildren<AudioSource>());
		playerLastPos = transform.position;
		charController = GetComponent<CharacterController>();
		if(charController == null)
		{
			charController = transform.root.GetComponentInChildren<CharacterController>();
		}
		if(charController != null)
		{
			wasGrounded = charController.isGrounded;
		}
		if(fasterIsLouder)
		{
			if (mapStrideToTextureGroups.Length > 0) 
			{
				for(int i=0; i<mapStrideToTextureGroups.Length; i++)
				{
					if(mapStrideToTextureGroups[i].maxStrideSpeed > maxVelocityGiven)
					{
						maxVelocityGiven = mapStrideToTextureGroups[i].maxStrideSpeed;
					}
				}
			}
		}
	}

	bool warned = false;

        // Tools to check the footstep and play the footsteps 
	void Update () 
	{
		if(warned)
		{
			return;
		}

		// Speed is this frame's displacement over deltaTime, and counts as zero when the
		// displacement is not above minVelocity.
		float distance = (playerLastPos - transform.position).magnitude;
		if (distance > minVelocity) 
		{
			curVelocity = ((playerLastPos - transform.position).magnitude) / Time.deltaTime;
		} else 
		{
			curVelocity = 0;
		}
		playerLastPos = transform.position;
		// During the silent start nothing plays, but ground state is still tracked so the end of
		// the silence does not read as a landing or jump.
		if (Time.timeSinceLevelLoad < initialSilence) 
		{
			if (singleFoot) 
			{
				RaycastHit hit;
				if (Physics.Raycast (transform.position, -Vector3.up, out hit, maxCheckLength)) 
				{
					footController.footGrounded = true;
				}
			} else if(charController)
			{
				wasGrounded = charController.isGrounded;
			}
			return;
		}
		if (footController.audioSources != null) 
		{
			CheckFoot (ref footController, 0);
		}
		if(charController)
		{
			// Leaving the ground plays a jump sound (zDir 1) and touching down plays a landing
			// sound (zDir -1), each on top of the regular step check above.
			if (wasGrounded && !charController.isGrounded) 
			{
				CheckFoot (ref footController, 1);
			} 
			else if(!wasGrounded && charController.isGrounded)
			{
				CheckFoot (ref footController, -1);
			}
			wasGrounded = charController.isGrounded;
		}
	}

	bool CheckFoot (ref FootStepSoundController footSoundController, int zDir) 
	{
		bool hasPlayed = false;
		int strideIndex = -1;
		int i;

		// Distance since the last played sound, compared against the band's strideLength.
		float lastStep = (transform.position - footSoundController.lastPos).magnitude;
		if (mapStrideToTextureGroups.Length > 0) 
		{
			i = 1;
			for (; i < mapStrideToTextureGroups.Length; i++) 
			{
				if (mapStrideToTextureGroups [i - 1].maxStrideSpeed < curVelocity
					&& curVelocity <= mapStrideToTextureGroups [i].maxStrideSpeed) 
				{
					break;
				}
			}
			// With maxStrideSpeed 2, 5, 9: speed 1 gives index 0, speed 4 gives 1, speed 7 gives 2,
			// and speed 12, above every band, the last one, 2.
			strideIndex = i < mapStrideToTextureGroups.Length ? i : (curVelocity <= mapStrideToTextureGroups [0].maxStrideSpeed ? 0 : i - 1);
		}

		if (curVelocity > minVelocity) 
		{
			// Regular steps need a stride band and a full stride; singleFoot and jump or landing
			// skip the distance check but still need speed above minVelocity.
			if (singleFoot || zDir != 0 || (strideIndex >= 0 && lastStep >= mapStrideToTextureGroups [strideIndex].strideLength)) 
			{
				string textureName = null;
				RaycastHit hit;
				if (Physics.Raycast (transform.position, -Vector3.up, out hit, maxCheckLength)) 
				{
					// In singleFoot mode a foot that was already grounded makes no sound until a
					// miss resets footGrounded.
					if (singleFoot && footSoundController.footGrounded) 
					{
						return false;
					}

					footSoundController.footGrounded = true;

					if (strideIndex < 0) 
					{
						hasPlayed = PlayStepSound (ref footSoundController, strideIndex, -1, zDir);
					} 
					else if (hit.collider.GetComponent<TerrainCollider>() != null) 
					{
						Terrain terrain = hit.collider.GetComponent<Terrain>();
						TerrainData terrainData = terrain.terrainData;

						// Maps the offset from the terrain origin to an alphamap cell: offset 25
						// on a terrain 100 wide with alphamapWidth 512 gives cell 128.
						int posX = (int)((transform.position.x - hit.transform.position.x) / terrainData.size.x * terrainData.alphamapWidth);
						int posZ = (int)((transform.position.z - hit.transform.position.z) / terrainData.size.z * terrainData.alphamapHeight);

						float[,,] posMix = terrainData.GetAlphamaps (posX, posZ, 1, 1);

						// One weight per terrain texture layer at that cell.
						float[] cellMix = new float[posMix.GetUpperBound (2) +1];
						for (int n=0; n < cellMix.Length; ++n)
						{
							cellMix[n] = posMix[0, 0, n];
						}

						// Strongest keeps the first layer with the highest weight; all zero
						// weights give layer 0.
						if (choiceType == ChoiceType.Strongest) 
						{
							float maxMix = 0;
							int maxIndex = 0;

							for (int n = 0; n < cellMix.Length; n++) 
							{
								if (cellMix [n] > maxMix) 
								{
									maxIndex = n;
									maxMix = cellMix [n];
								}
							}

							textureName = terrainData.splatPrototypes [maxIndex].texture.name;
						} else 
						{
							int n = 0;
							// Weighted turns weights into running totals and takes the first above
							// a random value: 0.2, 0.5, 0.3 become 0.2, 0.7, 1.0, and 0.6 picks
							// layer 1.
							for (int k=1; k < cellMix.Length; ++k)
							{
								cellMix[k] += cellMix[k-1];
							}
							float v = Random.value;
							
							for (; n<cellMix.Length; ++n)
							{
								if (v < cellMix[n])
								{
									break;
								}
							}
							
							// If the totals fall short of the random value, the last layer is
							// used.
							if(n >= cellMix.Length)
							{
								n = cellMix.Length -1;
							}
							textureName = terrainData.splatPrototypes[n].texture.name;
						}

						i = 0;
						bool found = false;
						// The first group holding a texture of that name wins; i-- undoes the
						// loop's increment so i is that group's index, and with no match i ends
						// equal to the group count, which PlayStepSound treats as default.
						for (; !found && i < mapStrideToTextureGroups[strideIndex].textureGroups.Length; i++) {
							for (int n = 0; n < mapStrideToTextureGroups[strideIndex].textureGroups[i].textures.Length; n++) {
								if (mapStrideToTextureGroups[strideIndex].textureGroups[i].textures[n].name == textureName) {
									found = true;
									i--;
									break;
								}
							}
						}

						hasPlayed = PlayStepSound (ref footSoundController, strideIndex, i, zDir);
					} 
					else 
					{
						Renderer renderer = hit.collider.GetComponent<Renderer>();
						if (renderer != null) 
						{
							if(renderer.material != null && renderer.material.mainTexture != null)
							{
								textureName = renderer.material.mainTexture.name;
							}

							// Without a usable texture name, i starts at the group count so the
							// default move clips play; a hit without a Renderer plays nothing.
							i = mapStrideToTextureGroups[strideIndex].textureGroups.Length;
							if(textureName != null && textureName != string.Empty)
							{
								i = 0;
								bool found = false;
								for (; !found && i < mapStrideToTextureGroups[strideIndex].textureGroups.Length; i++) {
									for (int n = 0; n < mapStrideToTextureGroups[strideIndex].textureGroups[i].textures.Length; n++) {
										if (mapStrideToTextureGroups[strideIndex].textureGroups[i].textures[n].name == textureName) {
											found = true;
											i--;
											break;
										}
									}
								}
							}
							hasPlayed = PlayStepSound (ref footSoundController, strideIndex, i, zDir);
						}
					}
				} 
				else if (footSoundController.footGrounded) 
				{
					// A miss lets the next singleFoot hit count as a new contact.
					footSoundController.footGrounded = false;
				}
			}
		}
		return hasPlayed;
	}

        // Play Foot step sounds
	bool PlayStepSound (ref FootStepSoundController footSoundController, int strideIndex, int i, int zDir) 
	{
		bool played = false;
		// The checks are ordered so nothing is indexed with strideIndex -1 or i at the group
		// count; each of these cases plays defaultMoveClips, even for a jump or landing.
		if (strideIndex < 0 || i==mapStrideToTextureGroups[strideIndex].textureGroups.Length ||  mapStrideToTextureGroups [strideIndex].textureGroups [i].moveClips.Length == 0) 
		{
			played = PickAndPlay(defaultMoveClips, footSoundController);
		}else 
		{
			// An empty jumpClips or landingClips array plays nothing, since only moveClips fall
			// back to the defaults.
			if (zDir == 0) 
			{
				played = PickAndPlay(mapStrideToTextureGroups [strideIndex].textureGroups [i].moveClips, footSoundController);
			} 
			else if (zDir > 0) 
			{
				played = PickAndPlay(mapStrideToTextureGroups [strideIndex].textureGroups [i].jumpClips, footSoundController);
			} 
			else 
			{
				played = PickAndPlay(mapStrideToTextureGroups [strideIndex].textureGroups [i].landingClips, footSoundController);
			}
		}
		return played;
	}

        // tools for getting random foot steps and playing them based on the speed
	bool PickAndPlay(AudioClip[] clips, FootStepSoundController footSoundController)
	{
		if (clips.Length > 0) 
		{
			int clipIndex = UnityEngine.Random.Range(0, clips.Length);
			// Rerolls until the index differs from the last one; with one clip a repeat is
			// allowed.
			while(nonConsecutive && clips.Length > 1 && clipIndex == footSoundController.lastClipIndex)
			{
				clipIndex = UnityEngine.Random.Range(0, clips.Length);
			}
			footSoundController.lastClipIndex = clipIndex;
			float volume = footSoundController.originalVolume;
			float volumeRand = UnityEngine.Random.Range(-volumeVariance, volumeVariance);
			if(fasterIsLouder)
			{
				if(curVelocity > maxVelocityGiven)
				{
					volume = 1f;
				}
				else
				{
					// Volume moves from the base toward 1 by the speed ratio, and the random
					// offset grows from half to full size: base 0.4 at speed 4.5 of 9 gives 0.7,
					// and an offset of 0.08 becomes 0.06.
					float velRelation = curVelocity/maxVelocityGiven;
					volume += (1-volume)*(velRelation);
					volumeRand = (volumeRand/2) + (volumeRand/2)*velRelation;
				}
			}
			// The sum is clamped to 0 to 1; above the top speed it is 1 plus the unscaled offset.
			volume = Mathf.Clamp(volume+volumeRand, 0, 1);
			return footSoundController.Step(clips[clipIndex], volume);
		}
		return false;
	}
}
