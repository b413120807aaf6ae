/*
 * Loads the scene whose name is passed in, through Application.LoadLevel.
 */
using UnityEngine;

public class sceneLoader : MonoBehaviour {

	public void Load (string name)
	{
		Application.LoadLevel(name);
	}
}
