/*
 * A patrolling spawner that moves MayTrans back and forth between local x = -4 and 4. Every 5
 * seconds of unpaused play it spawns a pooled Monster1 or Monster2, as long as GameData.MonsterMay
 * holds fewer than 3 entries. Each spawned monster gets isMay set and is added to that list, and
 * Monster removes it again on death or recycle. KillMay stops spawning and patrolling and turns on
 * gravity so the body falls.
 */
using UnityEngine;

public class May : MonoBehaviour {
	public Vector2 NormalPos = new Vector2();
	public Transform MayTrans;
	public bool _moveLeft;
	public bool _active;
	public bool _live;
	private Vector2 _pos = new Vector2();
	private float _length = 4;
	private float _maxTime = 5;
	private float _countTime = 0;
	private Vector3 _speed = new Vector3(0.03f, 0f);
	void Awake () 
	{
		// Awake stores the start position and hides the object, and each OnEnable moves it back to
		// that position.
		NormalPos = MayTrans.localPosition;
		this.gameObject.SetActive(false);
	}
	void OnEnable()
	{
		MayTrans.localPosition = NormalPos;
		_live = true;
		this.GetComponentInChildren <Rigidbody2D>().gravityScale = 0;
	}
	// Update is called once per frame
	void Update () {
		// A timeScale below 0.5 counts as paused.
		if (Time.timeScale < 0.5f)
			return;
		if (!_live)
			return;
		_countTime += Time.deltaTime;
		// The timer keeps running while 3 monsters exist, so the next spawn happens on the first
		// frame after a slot frees up.
		if (_countTime >= _maxTime && Singleton<GameData>.Instance.MonsterMay.Count < 3) {
			_countTime = 0;
			// With int bounds, Random.Range excludes the maximum, so ran is 0 or 1 and picks one
			// of the two pools.
			int ran = Random.Range(0,2);
			if(ran == 0)
			{
				var a = Singleton<GameData>.Instance.Monster1.Spawn (MayTrans.position);
				a.transform.SetParent (Singleton<GameData>.Instance.transform);
				a.GetComponent<Monster>().isMay = true;
				Singleton<GameData>.Instance.MonsterMay.Add(a.gameObject);
			}
			else
			{
				var b = Singleton<GameData>.Instance.Monster2.Spawn(MayTrans.position);
				b.transform.SetParent(Singleton<GameData>.Instance.transform);
				b.GetComponent<Monster>().isMay = true;
				Singleton<GameData>.Instance.MonsterMay.Add(b.gameObject);
			}
		}
		// Moves 0.03 units per frame, so patrol speed depends on frame rate. The sprite flips at
		// each end of the patrol.
		if (_moveLeft) {
			MayTrans.localPosition -= _speed;
			if (MayTrans.localPosition.x < -_length) {
				MayTrans.localScale = new Vector3(-1, 1 , 1);
				_moveLeft = false;
			}
		} else {
			MayTrans.localPosition +=_speed;
			if (MayTrans.localPosition.x > _length) {
				MayTrans.localScale = new Vector3(1, 1 , 1);
				_moveLeft = true;
			}
		}
	}
	public void KillMay()
	{
		if (_live) {
			_live =false;
			this.GetComponentInChildren <Rigidbody2D>().gravityScale = 1;
		}
	}
}
