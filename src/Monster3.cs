/*
 * An enemy with a curled wheel state. The first stomp curls it in place. A stomp while it is
 * curled and still sets it rolling at Faster, away from the player, and a stomp while rolling
 * stops it again. While rolling, Update sets its velocity and spins Animation, its triggers kill
 * active "Mons" monsters and bounce off "Ground", and leaving the "Active" area recycles it. Every
 * stomp calls the player's StompJump.
 */
using UnityEngine;

public class Monster3 : Monster
{
	/// <summary>
	/// The is cicle. dùng để xác định xem quái đã tròn thành bánh xe hay chưa
	/// </summary>
	public bool IsCicle = false;
	/// <summary>
	/// The is cicle move.Dùng để xác định quái có đang trong trạng thái chạy bánh xe hay ko
	/// </summary>
	public  bool IsCicleMove = false;
	/// <summary>
	/// The Tốc độ chạy của quái trong trạng thái bánh xe
	/// </summary>
	public Vector2 Faster = new Vector2(4.2f,0);
	/// <summary>
	/// Rotation of 11 degrees about z, applied each frame while rolling.
	/// </summary>
	private Vector3 _speed = new Vector3(0.0f,0,11);
	public override void OnEnable()
	{
		IsCicle = false;
		IsCicleMove = false;
		GetComponentInChildren <CircleCollider2D> ().enabled = true;
		base.OnEnable();
	}
	public override void Start () {
		base.Start();
	}
	
	public override void Update () {
		// Once curled, base walking stops, so a curled wheel that is not rolling keeps only the
		// velocity physics gives it.
		if(!IsCicle)
			base.Update ();
		if (IsCicleMove) {
			Faster.y = _rigd.velocity.y;
			_rigd.velocity = Faster;

			// The spin direction follows the sign of the horizontal velocity.
			if (_rigd.velocity.x < 0) {
				Animation.eulerAngles += _speed;
			}
			else
				Animation.eulerAngles -= _speed;
		}
	}
	
	public override void OnTriggerEnter2D(Collider2D coll)
	{
		// While rolling, base trigger handling (turning, the Bottom recycle, CenterUp) is skipped.
		if (!IsCicleMove)
			base.OnTriggerEnter2D (coll);
		if (IsCicle && IsCicleMove) {
			if(coll.tag =="Mons" && coll.GetComponent <Monster>().IsActive)
			{
				coll.GetComponent <Monster>().BulletKillMonster();
			}
			if(coll.tag == "Ground")
			{
				// A scale x of exactly 0 leaves the direction unchanged.
				if(Animation.localScale.x > 0)
				{
					Faster.x = -Mathf.Abs(Faster.x);
					Animation.localScale = Singleton<GameData>.Instance.ScaleLeft ;
				}
				else if(Animation.localScale.x < 0)
				{
					Faster.x = Mathf.Abs(Faster.x);
					Animation.localScale = Singleton<GameData>.Instance.ScaleRight;
				}
			}
		}
	}
	public override void OnTriggerExit2D (Collider2D coll)
	{
		if (IsCicleMove) {
			if (coll.tag == "Active") {
				ObjectPoolExtensions.Recycle(this.gameObject);
			}
		}
	}
	public override void BulletKillMonster ()
	{
		// The score is shown only while alive, and the base method repeats the IsLife check.
		if (IsLife) {
			Singleton<GameData>.Instance.CreateScoreUp (this.transform.position, Singleton<GameData>.Instance.Monster3Score, false);
		}
		base.BulletKillMonster ();
	}
	public override  void MonsterDie()
	{
		if (!IsCicle) {
			IsCicle = true;
			GetComponentInChildren <Animator> ().Play ("Die2");
			_rigd.velocity = Vector2.zero;
			CanAttack = false;
			Singleton<GameController>.Instance.Player.StompJump();
		}
		else if (IsCicleMove) {
			Singleton<GameController>.Instance.Player.StompJump();
			IsCicleMove = false;
			_rigd.velocity = Vector2.zero;
			GetComponentInChildren <Animator> ().Play ("Die2");
			CanAttack = false;
		}
		else
		{
			Singleton<GameController>.Instance.Player.StompJump();
			// Rolls away from the player; for example, with the player at x = 5 and the monster at
			// x = 3, Faster.x becomes -4.2.
			if(Singleton<GameController>.Instance.Player.transform.position.x > this.transform.position.x)
			{
				Faster.x = -Mathf.Abs(Faster.x);
				Animation.localScale = Singleton<GameData>.Instance.ScaleLeft ;
			}
			else
			{
				Faster.x = Mathf.Abs(Faster.x);
				Animation.localScale = Singleton<GameData>.Instance.ScaleRight ;
			}
			IsCicleMove = true;
			// CanAttack comes back after twice the current frame time, about 0.032 s at 60 fps.
			// Cancelling first keeps only one SetAttack call pending.
			CancelInvoke("SetAttack");
			Invoke("SetAttack", Time.deltaTime *2);
		}
	}
	public void SetAttack()
	{
		CanAttack = true;
	}
}
