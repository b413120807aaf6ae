using UnityEngine;

/// <summary>
/// One enemy: chases the player, hits it once a second of game time when close, and counts its
/// death in PlayerPrefs ("ZombiesKilled" or "BossesKilled", and "Score").
/// </summary>
public class object_enemy : MonoBehaviour {

	public bool _dead;
	public int Health = 100;
	public bool Boss;
	public int Points = 10;
	public int Damage = 5;
	public float Speed = 1.5f;
	public float AttackDistance = 2f;
	private Transform _player;
	private float _attackTimer;
	/// <summary>
	/// How long the body stays after death, in seconds.
	/// </summary>
	private float _bodyTimer = 0.5f;

	// Use this for initialization
	void Start () 
	{
		_player = GameObject.FindWithTag ("Player").transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_dead)
		{
			_bodyTimer -= Time.deltaTime;
			if(_bodyTimer <= 0) gameObject.SetActive(false);
			return;
		}

		if(Vector3.Distance(transform.position, _player.position) > AttackDistance)
		{
			transform.position = Vector3.MoveTowards(transform.position, _player.position, Speed * Time.deltaTime);
		}
		else
		{
			// Counts game time, so nothing happens while paused.
			_attackTimer += Time.deltaTime;
			if(_attackTimer >= 1f)
			{
				_attackTimer = 0;
				_player.SendMessage("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void TakeDamage (int _damage)
	{
		if(_dead) return;

		Health -= _damage;
		if(Health <= 0)
		{
			_dead = true;
			if(Boss) PlayerPrefs.SetInt("BossesKilled", PlayerPrefs.GetInt("BossesKilled") + 1);
			else PlayerPrefs.SetInt("ZombiesKilled", PlayerPrefs.GetInt("ZombiesKilled") + 1);
			PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + Points);
		}
	}
}
