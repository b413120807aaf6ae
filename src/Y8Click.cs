/*
 * Runs a branded logo or "more games" button. The page host is read in Awake when CheckSiteURL is
 * set, and is then used as the utm_source of the URLs that the click handlers open. In Start, the
 * button is switched off on any domain in DomainsToIgnore. After that, CanClick gates the hover
 * effect and every click handler.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Y8Click : MonoBehaviour {

	[Header("Local use")]
	public string DomainName;
	public bool CheckSiteURL;
	public Color col1;
	public Color col2;

	[Header("Set this to your game name")]
	public string GameName="terre_defense";

	[Header("Add more if your game is taken by others")]
	public string[] DomainsToIgnore= {"id.net", "dollmania.com","y8.com","pog.com","gamepost.com","unitygamehub.com"};

	[Header("This is the play more objects on the scene")]
	public GameObject playMore;
	private bool CanClick=true;
	
	/// <summary>
	/// Toggles the hover look by flipping scale between 1 and 1.07 and swapping the Image colour
	/// between col1 and col2. A colour that matches neither, such as the white set by CheckDomains,
	/// is left as it is.
	/// </summary>
	public void SwitchHover()
	{
		if(CanClick)
		{
		if(transform.localScale.x.Equals(1))
		{
			transform.localScale =new Vector3(1.07f, 1.07f, 1.07f);
		}
		else
		{
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
		
		if(GetComponent<Image>().color == col1)
		{
			GetComponent<Image>().color = col2;
		}
		
		else if(GetComponent<Image>().color == col2)
		{
			GetComponent<Image>().color = col1;
		}
	}}
	
	
	public void Awake()
	{
		ResolvePageAddress();
	}
	
	public void Start()
	{
		CheckDomains();
	}
	
	
	/// <summary>
	/// Every listed domain is tested as a substring of the full page URL, so a match anywhere in
	/// it, including the query, disables the button.
	/// </summary>
	public void CheckDomains()
	{
		foreach(string domain in DomainsToIgnore)
		{
		if(Application.absoluteURL.Contains(domain))
		{
			CanClick=false;
			playMore.SetActive(false);
			GetComponent<Image>().color = Color.white;
			}

		}
	}
	
	
	public void ResolvePageAddress()
	{
		// Skipped unless CheckSiteURL is set, because the Uri constructor throws when absoluteURL
		// is not an absolute URI.
		if(!CheckSiteURL)return;
		Uri url = new Uri(Application.absoluteURL);
		SetPageAddress(url.Host);
	}
	public void SetPageAddress(string address)
	{
		DomainName = address;
	}
	
	
	public void ClickedMoreGames()
	{
		if(!CanClick)return;
		Application.OpenURL("http://www.y8.com/?utm_source="+DomainName+"&utm_medium=g_moregames&utm_campaign="+GameName);
	}
	public void ClickedLogo()
	{
		if(CanClick)
		Application.OpenURL("http://www.y8.com/?utm_source="+DomainName+"&utm_medium=g_menulogo&utm_campaign="+GameName);
	}
	

	public void Clicked()
	{
		if(CanClick)
		{
		//send analytics: make sure Idnet.I.GameName matches with your Y8 game name
		Idnet.I.GameName=("shoot_them_all");
		//fire the click!:
		Idnet.I.Y8LogoClicked();
		}
	}
}
