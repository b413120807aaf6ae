/*
 * Finds the host page's domain and builds tracking links that open the publisher site when
 * branding elements are clicked. Awake stores the page host in the static DomainName. Start then
 * disables clicking when the page URL contains any listed domain, clearing both CanClick and the
 * Idnet logo flag. The static click methods put DomainName, a medium tag naming the click source,
 * and the game name into the link's query string.
 */
using UnityEngine;

public class BrandingScript : MonoBehaviour
{
    public static string DomainName;

    /// <summary>
    /// Entries are matched as substrings of the whole page URL, so a URL containing an entry
    /// anywhere, even in its path or query, counts as a match.
    /// </summary>
    public static string[] DomainsToIgnore = new string[] { 
       "id.net",
        "dollmania.com",
        "y8.com",
        "pog.com",
        "gamepost.com", 
        "media2.y8.com", 
        "static2.y8.com" 
    };
    
    public static bool CheckSiteURL = true;
    public static bool CanClick = true;
 
    public void Awake()
    {
        ResolvePageAddress();
    }

    public void Start()
    {
        CheckDomains();
    }
 
    public void CheckDomains()
    {
        foreach (var domain in DomainsToIgnore)
        {
            if (Application.absoluteURL.Contains(domain))
            {
                CanClick = false;
                Idnet.I.IsLogoClickable = false;
            }
        }
    }
 
    public void ResolvePageAddress()
    {
        // When this is off, DomainName stays unset, and the links get an empty utm_source because
        // concatenating null gives an empty string.
        if (!CheckSiteURL) return;

        var absoluteURL = new System.Uri(Application.absoluteURL);

        var domainname = absoluteURL.Host;

        SetPageAddress(domainname);
    }
 
    public void SetPageAddress(string address)
    {
        DomainName = address;
    }
    
    /// <summary>
    /// Call this function to track Pre-Loader branding click event.
    /// </summary>
    public static void ClickedPreLoader()
    {
        if (!CanClick) return;
        iSGameNameOk();
        Application.OpenURL("http://www.y8.com/?utm_source=" + DomainName + "&utm_medium=g_prelogo&utm_campaign=" + Idnet.I.GameName);
    }

    /// <summary>
    /// Call this function to track More Games branding click event.
    /// </summary>
    public static void ClickedMoreGames()
    {
        if (!CanClick) return;
        iSGameNameOk();
        Application.OpenURL("http://www.y8.com/?utm_source=" + DomainName + "&utm_medium=g_moregames&utm_campaign=" + Idnet.I.GameName);
    }

    /// <summary>
    /// Call this function to track Logo(Menu) branding click event.
    /// </summary>
    public static void ClickedLogo()
    {
        if (!CanClick) return;
        iSGameNameOk();
        Application.OpenURL("http://www.y8.com/?utm_source=" + DomainName + "&utm_medium=g_menulogo&utm_campaign=" + Idnet.I.GameName);
    }
    
    /// <summary>
    /// Call this function to open the id.net site.
    /// </summary>
    public static void IdnetLink()
    {
        Application.OpenURL("http://www.id.net");
    }

    private static void iSGameNameOk()
    {
        // A placeholder or empty game name is swapped for a fallback, so the campaign parameter is
        // never blank.
        if (Idnet.I.GameName == "Your_GameName" || string.IsNullOrEmpty(Idnet.I.GameName))
        {
            Idnet.I.GameName = "idnet";

        }
    }
}
