/*
 * Handles one weapon: firing, reloading and the shared ammo label. Each frame, Update either tries
 * to shoot or continues a reload in progress. Reloading is a two-phase step that first starts the
 * animation, then moves rounds from the reserve into the clip once the animation has ended. Firing
 * casts a ray along the camera's forward direction, messages the hit collider, and spawns an
 * impact effect chosen by the collider's tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class player_weapon : MonoBehaviour {

	public int Damage = 15;
	public int MaxAmmo = 120;
	public int MaxClipAmmo = 30;
	private int _ammo;
	private int _clipAmmo;
	public float ShootsReloadTime = 0.2f;
	public bool IsAutomatic;
	private float _shootsTimer;
	/// <summary>
	/// Indexed by use: 0 is fire, 1 is reload, 2 is select and 3 is the empty click.
	/// </summary>
	public AudioClip[] Sounds = new AudioClip[5];
	private Transform _t;
	private Animation _a;
	private AudioSource _audio;
	private bool _isReloading;
	private ParticleSystem _effect;
	private Text _ammoText;
	public GameObject[] EffectsDamage;
	public bool UnlimitedAmmo;
	public bool Explosive;
	public float DistanceOfAttack = 1000f;
	public Vector3 DiffirentPosOfAttack = Vector3.zero;



	private RaycastHit _hit;
	private Transform _cam;

	// Use this for initialization
	void Start () 
	{
		_t = transform;
		_cam = _t.parent;
		_a = GetComponent<Animation>();
		_audio = GetComponent<AudioSource>();
		// Needs a child named "Effect" with a ParticleSystem, which is used as the muzzle flash.
		_effect = _t.FindChild ("Effect").GetComponent<ParticleSystem> ();
		_ammo = MaxAmmo;
		_clipAmmo = MaxClipAmmo;

		_ammoText = GameObject.Find ("AmmoText").GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.R))
		{
			// A manual reload starts only if the clip is not full and the reserve is not empty.
			if(_clipAmmo < MaxClipAmmo && _ammo > 0) 
			{
				Reloading();
			}
		}

		// While a reload is in progress, Reloading is polled instead of Shoot until the animation
		// ends.
		if(!_isReloading) Shoot();
		else Reloading();

		if(!UnlimitedAmmo)
		{
		if(PlayerPrefs.GetInt("Language") == 0) _ammoText.text = "Ammo: " + _clipAmmo + "/" + _ammo;
		else _ammoText.text = "ПАТРОНЫ: " + _clipAmmo + "/" + _ammo;
		}
		else
		{
			_ammoText.text = "";
		}
	}

	void SelectedWeapon () 
	{
		// Selection can arrive before Start has cached the AudioSource, so it is fetched here if
		// needed.
		if(_audio == null)
		{
			_audio = GetComponent<AudioSource>();
		}
		_audio.clip = Sounds[2];
		_audio.Play();
	}

	void Shoot()
	{
		// Automatic weapons fire while the button is held; others fire only on a fresh press.
		// Every shot also needs the cooldown spent, a round in the clip and no draw animation
		// playing.
		if((IsAutomatic && Input.GetMouseButton(0) || !IsAutomatic && Input.GetMouseButtonDown(0)) && _shootsTimer <= 0 && _clipAmmo > 0 && !_a.IsPlaying("draw"))
		{
			// The ray starts at the weapon position plus DiffirentPosOfAttack, follows the
			// camera's forward direction, and stops at DistanceOfAttack.
			if(Physics.Raycast(_t.position + DiffirentPosOfAttack, _cam.forward, out _hit, DistanceOfAttack))
			{
				if(_hit.collider.tag != "Player")
				{
					_hit.collider.SendMessage("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
				}
				
				GameObject _temp;
				// Effect slots: 0 is for explosive hits and live enemies, 2 is for Terrain, and 1
				// is for anything else. A live enemy's effect is parented to its "Model" child so
				// that it follows the enemy.
				if(Explosive)
				{
					_temp = Instantiate(EffectsDamage[0], _hit.point, Quaternion.identity) as GameObject;
					
				}
				
				else if(_hit.collider.tag == "Enemy")
				{
					if(!_hit.collider.gameObject.GetComponent<object_enemy>()._dead)
					{
					_temp = Instantiate(EffectsDamage[0], _hit.point, Quaternion.identity) as GameObject;
					_temp.transform.parent = _hit.collider.transform.FindChild("Model");
					}
				}
				else if(_hit.collider.tag == "Terrain")
				{
					_temp = Instantiate(EffectsDamage[2], _hit.point, Quaternion.identity) as GameObject;
				}
				else
				{
					_temp = Instantiate(EffectsDamage[1], _hit.point, Quaternion.identity) as GameObject;
				}
			}

			// Flash, sound, animation, cooldown and the spent round all happen even when the ray
			// hits nothing.
			_effect.Play();
			_audio.clip = Sounds[0];
			_audio.Play();
			_a.Stop();
			_a.Play("fire");
			// Counting down by Time.deltaTime gives a real-time gap, so 0.2 means five shots a
			// second at most.
			_shootsTimer = ShootsReloadTime;
			if(!UnlimitedAmmo) _clipAmmo--;
		}
		else if(_clipAmmo <= 0 && _ammo > 0) Reloading();
		else if(Input.GetMouseButtonDown(0) && _clipAmmo == 0) 
		{
			_audio.clip = Sounds[3];
			_audio.Play();
		}

		if(_shootsTimer > 0)
		{
			_shootsTimer -= Time.deltaTime;
		}
	}
	
	void AddAmmo()
	{
		// Adds one clip's worth, capped at MaxAmmo. With 100 in reserve, clips of 30 and a cap of
		// 120, 130 is not below 120, so the reserve becomes 120.
		if(_ammo + MaxClipAmmo < MaxAmmo)_ammo += MaxClipAmmo;
		else _ammo = MaxAmmo;
	}

	void Reloading()
	{
		// The first call starts the reload animation and sets _isReloading. Later calls do nothing
		// until the animation has finished.
		if(!_a.IsPlaying("reload") && !_isReloading) 
		{
			_audio.clip = Sounds[1];
			_audio.Play();
			_a.Stop();
			_a.Play ("reload");
			_isReloading = true;
		}
			else if(!_a.IsPlaying("reload") && _isReloading) 
		{
			// Fills the clip from the reserve. A clip of 10/30 with 50 in reserve leaves 30/30 and
			// 30 in reserve. With only 15 in reserve, the else branch gives 25/30 and 0 in
			// reserve.
			if(_ammo - (MaxClipAmmo - _clipAmmo) > 0)
			{
				_ammo -= (MaxClipAmmo - _clipAmmo);
				_clipAmmo = MaxClipAmmo;
			}
			else
			{
				_clipAmmo += _ammo;
				_ammo = 0;
			}
			_isReloading = false;
		}
	}
}
