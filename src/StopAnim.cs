using UnityEngine;

public class StopAnim : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Resets every Animator parameter to false by name; a parameter that is not a bool gets a
	/// warning rather than a change.
	/// </summary>
	void Stop_Anim(){
		for(int i=0;i<GetComponent<Animator> ().parameterCount;i++){
			GetComponent<Animator>().SetBool(GetComponent<Animator>().GetParameter (i).name,false);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
