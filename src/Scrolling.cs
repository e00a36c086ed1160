/*
 * Horizontal carousel that slides this object to line up with the selected entry of Planets, plays
 * its sound and shows its name. Left and Right move an index, ShowSelectedAnimal sets the target
 * position, and Update eases toward it each frame while hiding the arrow at either end.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scrolling : MonoBehaviour {
	public GameObject[] Planets;
	Vector3 newPos;
	public float speed = 5f;

	/// <summary>
	/// Indexes Planets and AnimalNameSound together, so both arrays must be in the same order.
	/// </summary>
	int counter;

	public AudioClip[] AnimalNameSound;
	public AudioSource nameSound;

	// Use this for initialization
	void Start () {
		ShowSelectedAnimal ();
	}
	public GameObject Leftbtn;
	public GameObject Rightbtn;

	public void Left(){
		counter--;
		ShowSelectedAnimal ();
	}
	public void Right(){
		counter++;
		ShowSelectedAnimal ();
	}

	public Text ColorName;

	void ShowSelectedAnimal(){
		nameSound.clip = AnimalNameSound [counter];
		nameSound.Play ();

		ColorName.text = Planets [counter].name;
		newPos = new Vector3 (Planets[counter].transform.position.x, transform.position.y, transform.position.z); 
	}
	void Update () {
		// Each frame covers a fraction of the remaining distance, so the motion slows near the
		// target.
		transform.position = Vector3.Lerp(transform.position, newPos, speed * Time.deltaTime);
		// Hiding the end buttons keeps counter within 0..Planets.Length-1, because Left and Right
		// do not bound it themselves.
		if(counter == 0){
			Leftbtn.SetActive (false);
			Rightbtn.SetActive (true);
		}
		else if(counter == Planets.Length-1){
			Leftbtn.SetActive (true);
			Rightbtn.SetActive (false);
		}
		else {
			Leftbtn.SetActive (true);
			Rightbtn.SetActive (true);
		}
	}
}
