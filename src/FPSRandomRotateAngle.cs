using UnityEngine;

	// FPSDemo: Used for consuambles to initially rotate them randomly
	// example usages: bullets, grenades, bombs.
	public class FPSRandomRotateAngle : MonoBehaviour {

		Transform t;

		public bool RotateX = false, RotateY=false, RotateZ=true;


		void Awake () {
			// Cache the Transform object
			t = transform;
		}
		
		/// <summary>
		/// Uses OnEnable rather than Start, so every reactivation rolls a new angle.
		/// </summary>
		void OnEnable () {
			// create a blank vector 
			Vector3 NewAngle = Vector3.zero;

			// check which axis is set to be randomized and modify the angle of the vector accordingly
			if(RotateX)
			{
				// The integer overload gives whole degrees from 0 to 359.
				NewAngle.x = Random.Range(0, 360);
			}

			if(RotateY)
			{
				NewAngle.y = Random.Range(0, 360);
			}
			
			
			if(RotateZ)
			{
				NewAngle.z = Random.Range(0, 360);
			}

			// apply the rotation
			t.Rotate(NewAngle);
		}
}
