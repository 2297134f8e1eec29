using UnityEngine;


/// <summary>
/// Empty behaviour, so attaching it has no effect.
/// </summary>
public class GestionMAJ : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
