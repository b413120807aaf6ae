/*
 * Toggles a hover look on a UI image and forwards clicks to Idnet.
 */
using UnityEngine;
using UnityEngine.UI;

public class IDnetClicked : MonoBehaviour {
    public Color col1;
    public Color col2;

    public void SwitchHover()
    {
        Vector3 scale = transform.localScale;
        // Only a scale of exactly 1 grows to 1.07; any other value resets to 1.
        if (scale.x.Equals(1f))
        {
            transform.localScale = new Vector3(1.07f, 1.07f, 1.07f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // Colors matching neither col1 nor col2 stay unchanged.
        if (gameObject.GetComponent<Image>().color == col1)
        {
            gameObject.GetComponent<Image>().color = col2;
        }
        else if (gameObject.GetComponent<Image>().color == col2)
        {
            gameObject.GetComponent<Image>().color = col1;
        }
    }

    public void Clicked()
    {
        Idnet.I.IdnetLogoClick();
    }
}
