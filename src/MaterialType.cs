using UnityEngine;

        // MaterialType Component for Improved Footsteps
	public class MaterialType : MonoBehaviour 
	{
        // Footstep sounds, landing sounds, jump sounds
		[System.Serializable]
		public enum MaterialTypeEnum {Plaster, Metall, Folliage, Rock, Wood, Brick, Concrete, Dirt, Glass, Water}
		/// <summary>
		/// Unity stores enums by value, so reordering MaterialTypeEnum changes saved choices.
		/// </summary>
		public MaterialTypeEnum TypeOfMaterial;
	}
