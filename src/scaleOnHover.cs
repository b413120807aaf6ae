using UnityEngine;

public class scaleOnHover : MonoBehaviour {

	public float onSc;
	public float offSc;

	// Use this for initialization
	void Start () 
	{
	}
	
	public void OnOver()
	{
		// Both axes get onSc. Resizing is skipped when the rect is already onSc square.
		if(GetComponent<RectTransform>().rect.size != new Vector2(onSc, onSc))
		{
			GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, onSc);
			GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, onSc);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
