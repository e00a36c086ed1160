/*
 * Localizes a logo and an exit dialog's texts once at Start, based on the device's system
 * language. Each supported language has an inspector string array whose entries fill the logo,
 * exit prompt, yes and no labels. Unlisted languages show the main logo instead and leave the
 * texts unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class LangLocalization : MonoBehaviour {

	public GameObject MainLogo;
	public GameObject LocalLogo;
	public GameObject Exittxt;
	public GameObject yesbtntxt;
	public GameObject nobtntxt;

	public string[] French,Spanish,Chinese,Japanese,Korean,German,Italian,Portuguese,Danish,Greek,Indonesian,Norwegian,Russian,Swedish,Turkish,Vietnamese;

	// Use this for initialization
	void Start () {
		// Matches on the SystemLanguage enum name; all three Chinese variants share one array.
		switch(Application.systemLanguage.ToString()){
		case "French":
			Localize (French);
			break;
		case "Spanish":
			Localize (Spanish);
			break;
		case "Chinese":
		case "ChineseSimplified":
		case "ChineseTraditional":
			Localize (Chinese);
			break;
		case "Japanese":
			Localize (Japanese);
			break;
		case "Korean":
			Localize (Korean);
			break;
		case "German":
			Localize (German);
			break;
		case "Italian":
			Localize (Italian);
			break;
		case "Portuguese":
			Localize (Portuguese);
			break;
		case "Danish":
			Localize (Danish);
			break;
		case "Greek":
			Localize (Greek);
			break;
		case "Indonesian":
			Localize (Indonesian);
			break;
		case "Norwegian":
			Localize (Norwegian);
			break;
		case "Russian":
			Localize (Russian);
			break;
		case "Swedish":
			Localize (Swedish);
			break;
		case "Turkish":
			Localize (Turkish);
			break;
		case "Vietnamese":
			Localize (Vietnamese);
			break;
		// English and any other unlisted language end up here.
		default:
			LocalLogo.SetActive (false);
			MainLogo.SetActive (true);
			break;
		}
	}
	/// <summary>
	/// The array needs at least four entries, in this order: logo text, exit text, yes label, no
	/// label.
	/// </summary>
	void Localize(string[] LangArray){
		LocalLogo.SetActive (true);
		MainLogo.SetActive (false);
		LocalLogo.GetComponent<Text> ().text = LangArray [0];
		Exittxt.GetComponent<Text> ().text = LangArray [1];
		yesbtntxt.GetComponent<Text> ().text = LangArray [2];
		nobtntxt.GetComponent<Text> ().text = LangArray [3];
	}
}
