/*
 * Every frame, rewrites this object's Text label with an ON/OFF state. The object's name picks the
 * source: "sound" reads AudioListener.volume, and "music" reads the Music preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowMusicSound : MonoBehaviour {

	// Update is called once per frame
	void Update () {

		if(gameObject.name == "sound")
		{
		if(AudioListener.volume != 0) GetComponent<Text>().text = "SOUND: ON";
		else GetComponent<Text>().text = "SOUND: OFF";
		}

		if(gameObject.name == "music")
		{
			if(PlayerPrefs.GetInt("Music") == 0) GetComponent<Text>().text = "MUSIC: OFF";
			else GetComponent<Text>().text = "MUSIC: ON";
		}
	}
}
