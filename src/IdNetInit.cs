/*
 * Sets up Idnet on wake and drives a small menu of login, leaderboard, achievements, graphics
 * quality and fullscreen buttons. Awake initializes Idnet, starts auto login, shows the fullscreen
 * state and greets a user who is already logged in. The fscreen field caches the fullscreen state,
 * so ChangeFullscreen can flip it and keep the label in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class IdNetInit : MonoBehaviour {
    private GameObject fsc;
    private GameObject log;
    private bool fscreen;

    private void Awake() {
        Idnet.I.Initialize("YOUR_APP_ID", false);
        AutoLoginGUIWindowCode();
        fscreen = Screen.fullScreen;

        // This needs an active object named Fullscreen with a Text component; GameObject.Find
        // skips inactive objects, and a null result makes the text assignments below throw.
        fsc = GameObject.Find("Fullscreen");

        if(fscreen)
        {
            fsc.GetComponent<Text>().text = "fulscreen: on";
        }
        if(!fscreen)
        {
            fsc.GetComponent<Text>().text = "fulscreen: off";
        }

        if(Idnet.User.LoggedIn())
        {
            Debug.Log("User logged in: Nickname " + Idnet.User.Current.Nickname);
            // One object named LoginButton must hold both a Button and a Text component.
            GameObject.Find("LoginButton").GetComponent<Button>().interactable = false;
            GameObject.Find("LoginButton").GetComponent<Text>().text = "Welcome, " + Idnet.User.Current.Nickname + "!";
        }
    }

    private static void AutoLoginGUIWindowCode() 
    {
        Idnet.I.AutoLogin((user, autoLoginException) =>
        {
            // A failure only logs an error; success is logged only if a user is actually logged
            // in.
            if (autoLoginException != null)
            {
                Debug.LogError("Autologin failed,probably user not logged-in to https://www.id.net");            
            }
            else if(Idnet.User.LoggedIn())
            {
                Debug.Log("Auto login success. Nickname " + Idnet.User.Current.Nickname);
            }
        }, null);
    }

    public void LeaderboardCode() {
        Idnet.I.Leaderboard(null, null, null, null, null);
    }

    public void LoginCode() {
        Idnet.I.Login((loginRegisterException) =>
        {
            // The exception argument is never inspected; the UI changes only if a user ended up
            // logged in.
            if (Idnet.User.LoggedIn())
            {
                Debug.Log("User logged in: Nickname " + Idnet.User.Current.Nickname);
                GameObject.Find("LoginButton").GetComponent<Button>().interactable = false;
                GameObject.Find("LoginButton").GetComponent<Text>().text = "Welcome, " + Idnet.User.Current.Nickname + "!";
            }
        });
    }

    public void GphInc()
    {
        QualitySettings.IncreaseLevel();
    }

    public void GphDec()
    {
        QualitySettings.DecreaseLevel();
    }

    public void ShowAch()
    {
        Idnet.I.ListAchievements(null);
    }

    public void ChangeFullscreen()
    {
        if(fscreen)
        {
            fscreen = false;
            Screen.fullScreen = false;
            fsc.GetComponent<Text>().text = "fulscreen: off";
        }
        else
        {
            fscreen = true;
            Screen.fullScreen = true;
            fsc.GetComponent<Text>().text = "fulscreen: on";
        }
    }
}
