/*
 * Drives the player for both game modes. Each frame it handles weapon switching, cheats, the
 * low-health effects and the health bar. In campaign mode it advances a four-step mission counter:
 * survive a countdown, kill the first boss, reach a kill goal, kill the second boss. In survival
 * mode it shows the score. Progress is read from PlayerPrefs counters such as ZombiesKilled and
 * BossesKilled, which Start resets. Other objects reach the private handlers by name. After death
 * or a win, the end screens fade in a little every frame, and Update stops the gameplay checks.
 * Pause sets Time.timeScale to 0, and each exit path restores it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class player_controller : MonoBehaviour {

	/// <summary>
	/// Chooses survival (score, kill-count achievements, leaderboard) or campaign missions, and
	/// decides which UI objects Start looks up.
	/// </summary>
	public bool survival;
	/// <summary>
	/// Holds the scroll direction (-1, 0 or 1) at first, then is overwritten with the target weapon
	/// index.
	/// </summary>
	private int _changingValue;
	public float Health = 100;
	public List<GameObject> AllWeapons;
	public List<GameObject> OpenedWeapons;
	/// <summary>
	/// Index into OpenedWeapons of the weapon in hand, starting at 0.
	/// </summary>
	private int _currentWeapon;
	public Image _healthImage;
	private Transform _cam;
	private bool paused;

	public bool _dead;
	public bool win;

	private Text finishWinText;
	private Text congratsText;
	private Image winScreen;

	private Image _deathScreen;
	private Image winPanel;
	private Text _finishText;
	private Text scoreText;
	private Button leaderText;
	private Button submitButton;
	private Button tryAgain;
	private Button quitToMenu;
	private Button quitToMenuWin;
	public GameObject Y8logo;
	public GameObject GUICanvas;
	public GameObject MENUCanvas;

	public AudioClip DieSnd;
	private Animation _tempAnim;

	private AudioSource _sndHert;

	//campaign
	public int missions;
	public int missionsTotal = 4;
	public float time;
	public bool firstBoss;
	public bool secBoss;
	public GameObject BossSpawner;

	/// <summary>
	/// Kill target for mission 2. It is raised by 15 when the first boss dies, so the default 50
	/// becomes 65.
	/// </summary>
	private int goalZ = 50;
	/// <summary>
	/// Counts down the "Mission Complete" banner. While it is above zero, the objective text is not
	/// redrawn.
	/// </summary>
	private float missionTimer;

	// Use this for initialization
	void Start () 
	{

		GUICanvas = GameObject.Find ("GUI");
		MENUCanvas = GameObject.Find ("MENUCanvas");

		// The win-screen objects exist only in campaign scenes, so winScreen stays null in
		// survival mode.
		if(!survival)
		{
			finishWinText = GameObject.Find ("FinishMissionsText").GetComponent<Text> ();
			congratsText = GameObject.Find ("CongratsText").GetComponent<Text> ();

			winScreen = GameObject.Find ("WinScreen").GetComponent<Image>();
			winPanel = GameObject.Find("WinPanel").GetComponent<Image>();
			quitToMenuWin = GameObject.Find("QuitWinText").GetComponent<Button>();
			winScreen.gameObject.SetActive(false);
		}

		if(survival)
		{
			leaderText = GameObject.Find("Leaderboard").GetComponent<Button>();
			submitButton = GameObject.Find("Submit").GetComponent<Button>();
		}
		
		_finishText = GameObject.Find ("FinishText").GetComponent<Text> ();
		scoreText = GameObject.Find ("ScoreText").GetComponent<Text> ();
		_deathScreen = GameObject.Find ("DeathScreen").GetComponent<Image> ();
		tryAgain = GameObject.Find ("TryAgainText").GetComponent<Button>();
		quitToMenu = GameObject.Find ("QuitText").GetComponent<Button>();

		_sndHert = GameObject.Find ("SoundHeart").GetComponent<AudioSource>();

		_cam = this.transform.FindChild ("FirstPersonCharacter");

		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;

		// Resets the shared counters so that the mission and achievement checks in Update start
		// from zero in each scene load.
		PlayerPrefs.SetInt ("Zombies",0);
		PlayerPrefs.SetInt ("Score",0);

		PlayerPrefs.SetInt ("ZombiesKilled", 0);
		PlayerPrefs.SetInt ("BossesKilled", 0);

		// Needs at least one opened weapon. Its draw animation gates the first weapon change.
		_tempAnim = OpenedWeapons [0].GetComponent<Animation> ();

		if(PlayerPrefs.GetInt("Music") == 1)
		{
			GameObject.Find ("Music").GetComponent<AudioSource> ().Play ();
		}

	}

	public void SubmitScore()
	{
		Idnet.I.SubmitHighScore(PlayerPrefs.GetInt("Score"), null);
		Idnet.I.Leaderboard();
	}

	public void ShowLeaderboard()
	{
		Idnet.I.Leaderboard();
	}

	public void SwitchMusic()
	{
		// Flips the Music preference between 0 and 1 and starts or stops the "Music" object to
		// match.
		if(PlayerPrefs.GetInt("Music") == 0)
		{ PlayerPrefs.SetInt("Music", 1); GameObject.Find ("Music").GetComponent<AudioSource> ().Play (); }
		else
		{ PlayerPrefs.SetInt("Music", 0);  GameObject.Find ("Music").GetComponent<AudioSource> ().Stop ();}
	}
	
	public void SwitchSound()
	{
		if(AudioListener.volume != 0) AudioListener.volume = 0;
		else AudioListener.volume = 1;
	}
	
	/// <summary>
	/// Undoes the P-key pause: it swaps the canvases back, drops the blur, relocks the cursor and
	/// restores the time scale.
	/// </summary>
	public void ResumeGame()
	{
		GUICanvas.GetComponent<Canvas> ().enabled = true;
		MENUCanvas.GetComponent<Canvas> ().enabled = false;
		
		_cam.gameObject.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized> ().enabled = false;
			
		
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		
		paused = false;
		Time.timeScale = 1;
	}

	public void TryAgain()
	{
		// Time.timeScale is global and outlives the scene load, so it must be reset here after a
		// pause.
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
	}

	public void QuitToMenu()
	{
		Time.timeScale = 1;
		Application.LoadLevel(0);
	}

	public void Load2Mission()
	{
		Time.timeScale = 1;
		Application.LoadLevel("Campaign1");
	}

	public void Load3Mission()
	{
		Time.timeScale = 1;
		Application.LoadLevel("Campaign2");
	}

	public void LoadOutro()
	{
		Time.timeScale = 1;
		Application.LoadLevel("Menu");
	}

	// Update is called once per frame
	void Update () 
	{

		// Gameplay runs only while the player is alive and has not won. Death and the win are
		// handled by the blocks after it.
		if(!_dead && !win)
		{
			if(winScreen != null)
			{
				winScreen.gameObject.SetActive(false);
			}

			ChangeWeapon ();
			Cheats ();

			// At 25 health or less, the low-health state is broadcast on every frame and the
			// heartbeat loop starts. Above 25, both are switched off.
			if(Health <= 25)
			{
				_cam.SendMessage("SetHealth", true, SendMessageOptions.DontRequireReceiver);
				gameObject.SendMessage("SetHealth", true, SendMessageOptions.DontRequireReceiver);
				_cam.SendMessage("SetHealth1", true, SendMessageOptions.DontRequireReceiver);

				if(!_sndHert.isPlaying)
				{
					_sndHert.Play();
				}
			}
			else 
			{
				_cam.SendMessage("SetHealth", false, SendMessageOptions.DontRequireReceiver);
				gameObject.SendMessage("SetHealth", false, SendMessageOptions.DontRequireReceiver);
				_cam.SendMessage("SetHealth1", false, SendMessageOptions.DontRequireReceiver);

				
				if(_sndHert.isPlaying)
				{
					_sndHert.Stop();
				}
			}
			// Health is on a 0–100 scale, so 60 health fills the bar to 0.6.
			_healthImage.fillAmount = Health / 100;

			if(!survival)
			{

				// These are separate ifs, not else-ifs. A mission advanced in this frame has its
				// next block run in the same frame.
				if(missions == 0)
				{
					if(!paused)
					{
						// Counts twentieths of a second of game time, so it keeps pace at any frame
						// rate.
						time -= Time.deltaTime * 20;
					}
					
					if(time <= 0)
					{
						// It drops by 0.05 per frame, so 2 keeps the banner up for about 40
						// frames, whatever the frame rate.
						missionTimer = 2f;
						missions++;

						if(Health >= 50)
						{
							UnlockAchievement("Cautious", "ACHIEVEMENT_KEY_CAUTIOUS");
						}

						UnlockAchievement("Survivor", "ACHIEVEMENT_KEY_SURVIVOR");

						scoreText.text = "Mission Complete";
					}
				}
				
				if(missions == 1)
				{
					// Called on every frame while missions is 1, until the boss-kill counter
					// reaches 1.
					BossSpawner.GetComponent<BossSpawning>().SpawnFirst();

					if(PlayerPrefs.GetInt("BossesKilled") == 1)
					{
						if(Health >= 100)
						{
							UnlockAchievement("Safe and Sound", "ACHIEVEMENT_KEY_SAFE_AND_SOUND");
						}

						UnlockAchievement("Champion", "ACHIEVEMENT_KEY_CHAMPION");

						firstBoss = true;
						missionTimer = 2f;
						missions++;
						
						// The kill counter is reset so that mission 2 counts only new kills,
						// against a goal of 50 + 15 = 65.
						goalZ += 15;
						PlayerPrefs.SetInt ("ZombiesKilled", 0);
						
						scoreText.text = "Mission Complete";
					}
				}
				
				if(missions == 2)
				{
					if(PlayerPrefs.GetInt("ZombiesKilled") >= goalZ)
					{
						if(Health >= 75)
						{
							UnlockAchievement("Careful", "ACHIEVEMENT_KEY_CAREFUL");
						}

						UnlockAchievement("Killer", "ACHIEVEMENT_KEY_KILLER");

						missionTimer = 2f;
						missions++;
						
						goalZ += 25;
						PlayerPrefs.SetInt ("ZombiesKilled", 0);
						
						scoreText.text = "Mission Complete";
					}
				}
				
				if(missions == 3)
				{
					BossSpawner.GetComponent<BossSpawning>().SpawnSecond();

					// The second boss is the last step. Killing it sets win directly without
					// advancing missions.
					if(PlayerPrefs.GetInt("BossesKilled") == 2)
					{
                        if (Health >= 100)
						{
							UnlockAchievement("Safe and Sound", "ACHIEVEMENT_KEY_SAFE_AND_SOUND");
						}

						UnlockAchievement("Champion", "ACHIEVEMENT_KEY_CHAMPION");

						win = true;
						
					}
				}
				
				// Also ends the campaign once the counter reaches missionsTotal.
				if(missions == missionsTotal)
				{
					win = true;
				}
			}

			if(survival)
			{
				if(!_dead)
				{
					scoreText.text = "Score: " + PlayerPrefs.GetInt("Score");

					// These are equality tests run every frame, so each one fires only while the
					// kill count sits exactly on that value.
					if(PlayerPrefs.GetInt("ZombiesKilled") == 20)
					{
						UnlockAchievement("Dangerous", "ACHIEVEMENT_KEY_DANGEROUS");
					}
					if(PlayerPrefs.GetInt("ZombiesKilled") == 50)
					{
						UnlockAchievement("King", "ACHIEVEMENT_KEY_KING");
					}
					if(PlayerPrefs.GetInt("ZombiesKilled") == 75)
					{
						UnlockAchievement("Star", "ACHIEVEMENT_KEY_STAR");
					}
					if(PlayerPrefs.GetInt("ZombiesKilled") == 100)
					{
						UnlockAchievement("Diamond", "ACHIEVEMENT_KEY_DIAMOND");
					}

				}
			}

			// The objective text is redrawn only once the banner timer is exactly 0, so "Mission
			// Complete" stays up until then.
			if(missionTimer == 0f && !survival)
			{
				if(missions == 0)
				{
					// Shown in whole seconds, so time 1200 reads "Survive for 60 seconds".
					scoreText.text = "Survive for " + (int)time/20 + " seconds";

				}
				if(missions == 2)
				{
					scoreText.text = "Kill " + goalZ + " enemies" + "\n" + PlayerPrefs.GetInt ("ZombiesKilled") + "/" + goalZ;
				}

				if(missions == 1)
				{
					scoreText.text = "Kill Monster Spider";
				}

				if(missions == 3)
				{
					scoreText.text = "Kill Queen Spider";
				}
			}

			// Subtracting 0.05 may leave a tiny negative value instead of exactly 0. The clamp
			// puts it back to 0 so that the equality check above can pass.
			if(missionTimer > 0f)
			{
				missionTimer -= 0.05f;
			}
			else if(missionTimer < 0f)
			{
				missionTimer = 0f;
			}

			// Pauses by swapping to the menu canvas, blurring the camera, freeing the cursor and
			// setting timeScale to 0. ResumeGame reverses each step.
			if(Input.GetKey(KeyCode.P))
			{
				GUICanvas.GetComponent<Canvas> ().enabled = false;
				MENUCanvas.GetComponent<Canvas> ().enabled = true;
				
				_cam.gameObject.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized> ().enabled = true;
				
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
				
				paused = true;
				Time.timeScale = 0;
			}
		}
		// Runs once, on the first frame at zero health or below, because it sets _dead. Nothing
		// after a win triggers it.
		if(Health <= 0 && !_dead && !win)
		{
			_dead = true;

		   	// The death text is set only when Language is 0.
		   	if(PlayerPrefs.GetInt("Language") == 0)
			{
			  if(survival) _finishText.text = "You died!" + "\n\n" + "Your Score: " + PlayerPrefs.GetInt("Score");
			  else _finishText.text = "You died!\nYou have completed\n" + missions + " missions";
			} 

			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;

			GetComponent<AudioSource>().clip = DieSnd;
			GetComponent<AudioSource>().Play();

			_sndHert.Stop();

			if(PlayerPrefs.GetInt("Music") == 1) GameObject.Find ("Music").GetComponent<AudioSource> ().Stop ();

			// Hides the weapon in hand. Its Update no longer runs while it is inactive.
			OpenedWeapons[_currentWeapon].SetActive(false);
		}

		// Runs every frame after a win. It adds 0.05 alpha to each faded element, so an element
		// that starts transparent is opaque after 20 frames.
		if(win)
		{
	
			winScreen.gameObject.SetActive(true);

			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			
			finishWinText.color += new Color(0,0,0,0.05f);
			congratsText.color += new Color(0,0,0,0.05f);
			winScreen.color += new Color(0,0,0,0.05f);
			winPanel.enabled = true;
			quitToMenuWin.interactable = true;


		}

		// Runs every frame after death. It holds Health at 0, fades in the death screen and pulls
		// the camera back 0.1 units and tilts it 1 degree per frame.
		if(_dead)
		{
			Health = 0;
			
			_finishText.color += new Color(0,0,0,0.05f);
			_deathScreen.color += new Color(0,0,0,0.05f);
			
			_cam.localPosition -= new Vector3(0,0,0.1f);

			quitToMenu.interactable = true;
			tryAgain.interactable = true;
			
			if(survival)
			{
				leaderText.interactable = true;
				submitButton.interactable = true;
			}
			
			
			Y8logo.SetActive(true);
			_cam.localEulerAngles -= new Vector3(1,0,0);
			
		}
	

		
	}

	public void UnlockAchievement(string name, string id)
	{
		// Does nothing unless a user is logged in.
		if(!Idnet.User.LoggedIn()) return;
		
		Idnet.AchievementUnlocker a = new Idnet.AchievementUnlocker(name, id);
		Idnet.I.UnlockAchievement(a);
	}

	public void LeaderboardCode()
	{
		Idnet.I.Leaderboard();
	}

	public void GphInc()
	{
		QualitySettings.IncreaseLevel();
	}

	public void GphDec()
	{
		QualitySettings.DecreaseLevel();
	}

	/// <summary>
	/// Ignores input while the current weapon's draw animation plays, and reads the scroll wheel
	/// only when more than one weapon is open.
	/// </summary>
	void ChangeWeapon()
	{
		if(_tempAnim.IsPlaying("draw")) return;

		if(OpenedWeapons.Count > 1)
		{
			if(Input.GetAxis("Mouse ScrollWheel") > 0)
			{
				_changingValue = 1;
			}
			else if(Input.GetAxis("Mouse ScrollWheel") < 0)
			{
				_changingValue = -1;
			}
			else 
			{
				_changingValue = 0;
			}
		}

		if(_changingValue != 0)
		{
			// The index wraps. With 3 weapons, scrolling up from index 2 gives 3, which is past
			// the end, so it becomes 0. Scrolling down from 0 gives -1, so it becomes 2.
			if(_currentWeapon + _changingValue > OpenedWeapons.Count -1)
			{
				_changingValue = 0;
			}

			else if(_currentWeapon + _changingValue < 0)
			{
				_changingValue = OpenedWeapons.Count-1;
			}

			else 
			{
				_changingValue = _currentWeapon + _changingValue;
			}

			// The old weapon is hidden before the index changes. The new weapon is then shown,
			// told it was selected, and starts its draw animation, which blocks further switching.
			OpenedWeapons[_currentWeapon].SetActive(false);
			_currentWeapon = _changingValue;
			OpenedWeapons[_currentWeapon].SetActive(true);
			OpenedWeapons[_currentWeapon].SendMessage("SelectedWeapon", SendMessageOptions.DontRequireReceiver);
			_tempAnim = OpenedWeapons[_currentWeapon].GetComponent<Animation>();
			_tempAnim.Play("draw");
		}
	}

	/// <summary>
	/// Each action needs C held together with a fresh press of H (lose 75 health), G (set health to
	/// 999999) or W (add weapons).
	/// </summary>
	void Cheats () 
	{
		if(Input.GetKey(KeyCode.C))
		{
			if(Input.GetKeyDown(KeyCode.H))
			{
				Health -= 75;
			}

			else if(Input.GetKeyDown(KeyCode.G))
			{
				Health = 999999;
			}

			else if(Input.GetKeyDown(KeyCode.W))
			{
				
				// Reads indices 0, 1 and 3, so AllWeapons needs at least four entries.
				OpenedWeapons.Add(AllWeapons[0]);
				OpenedWeapons.Add(AllWeapons[1]);
				OpenedWeapons.Add(AllWeapons[3]);
			}
		}
	}

	/// <summary>
	/// This private method is not called here and is reached by name. It switches to the opened
	/// weapon whose GameObject name matches, and does nothing if none matches.
	/// </summary>
	void SelectWeapon(string WeaponType)
	{
		foreach(GameObject _weapon in OpenedWeapons)
		{
			if(_weapon.name == WeaponType)
			{
				OpenedWeapons[_currentWeapon].SetActive(false);
				_currentWeapon = OpenedWeapons.IndexOf(_weapon);
				_tempAnim = _weapon.GetComponent<Animation>();
				_weapon.SetActive(true);
				_weapon.GetComponent<Animation>().Play("draw");
				break;
			}
		}
	}

	/// <summary>
	/// Heals by the given amount with no upper cap. It is ignored while paused.
	/// </summary>
	void AddHealth (int _health)
	{
		if(paused) return;
		Health += _health;
	}

	/// <summary>
	/// For a weapon already owned, it activates the weapon around the AddAmmo message and hides it
	/// again unless it is the weapon in hand. Otherwise it appends each AllWeapons entry with that
	/// name to OpenedWeapons.
	/// </summary>
	void TakeWeapon(string WeaponType)
	{
		bool finded = false;
		foreach(GameObject _weapon in OpenedWeapons)
		{
			if(_weapon.name == WeaponType)
			{
				finded = true;
				_weapon.SetActive(true);
				_weapon.SendMessage("AddAmmo", SendMessageOptions.DontRequireReceiver);
				if(_weapon != OpenedWeapons[_currentWeapon]) _weapon.SetActive(false);
				break;
			}
		}
		if(!finded)
		{
			for(int i = 0; i < AllWeapons.Count; i++)
			{
				if(AllWeapons[i].name == WeaponType)
				{
					OpenedWeapons.Add(AllWeapons[i]);
				}
			}
		}
	}

	/// <summary>
	/// Ignored while paused. Each hit also tells the camera to show the temporary damage effect.
	/// </summary>
	void TakeDamage(int _damage)
	{
		if(paused) return;
	
		Health -= _damage;
		_cam.SendMessage("SetHealthTemp", true, SendMessageOptions.DontRequireReceiver);
	}
}
