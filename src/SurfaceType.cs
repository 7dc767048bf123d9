using UnityEngine;


/// <summary>
/// Holds only a Surface value for this object and has no behaviour of its own.
/// </summary>
public class SurfaceType : MonoBehaviour {

	public Surface TypeOfSurface;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
