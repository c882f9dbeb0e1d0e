/*
 * Base walking enemy. OnEnable resets a pooled instance to alive, facing left and inactive.
 * Entering an "Active" trigger sets IsActive, after which Update drives the horizontal velocity
 * and leaves vertical velocity to physics. MonsterDie squashes the body, plays "Die" and recycles
 * it 0.5 s later. BulletKillMonster instead knocks it upward and lets it spin freely. Either way,
 * instances flagged isMay are removed from GameData.MonsterMay.
 */
using UnityEngine;
using DG.Tweening;

public class Monster : MonoBehaviour {
	/// <summary>
	/// The mon. Dùng để chạy animmation
	/// </summary>
	public Transform Animation;
	/// <summary>
	/// The is active. để xác định đã tới khung hình camera
	/// </summary>
	public bool IsActive = false;
	/// <summary>
	/// The is life. Xác định quái có còn sống hay không
	/// </summary>
	public bool IsLife = false;
	/// <summary>
	/// The can kill. sử dụng trong trường hợp có con quái sử dụng gương chiếu
	/// </summary>
	public bool CanKill = true;
	/// <summary>
	/// The move speed. Tốc độ di chuyển
	/// </summary>
	public Vector2 MoveSpeed = new Vector2(2f,0);
	public bool CanAttack;
	public bool isMay;
	protected Rigidbody2D _rigd;

	public virtual void Awake () 
	{
		Animation = this.transform.FindChild ("Animation");
		_rigd = GetComponent <Rigidbody2D> ();
	}
	public virtual void OnEnable()
	{
		GetComponentInChildren <CircleCollider2D> ().enabled = true;
		GetComponent <BoxCollider2D> ().enabled = true;
		// Restores the rotation freeze that BulletKillMonster removes.
		_rigd.constraints = RigidbodyConstraints2D.FreezeRotation;
		IsLife = true;
		// Always starts moving left, whatever direction the previous life ended in; for example, 2
		// becomes -2.
		MoveSpeed.x = - Mathf.Abs(MoveSpeed.x);
		Animation.localScale = Singleton<GameData>.Instance.ScaleLeft ;
		IsActive = false;
		GetComponentInChildren<Animator> ().Play ("Run");
		_rigd.gravityScale = 2;
		Animation.GetComponentInChildren <SpriteRenderer> ().color = Color.white;
		// Clears any rotation left over from a bullet-kill spin.
		Animation.localEulerAngles = Vector3.zero;
		CanAttack = true;
	}
	void OnDisable()
	{
		// Cancels any pending EndAnimation, so an instance that is recycled or disabled is not
		// recycled again later.
		CancelInvoke ("EndAnimation");
	}
	// Use this for initialization
	public virtual void Start () {
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (IsActive && IsLife) {
			// Copies the physics vertical speed so gravity keeps working while x is overridden.
			MoveSpeed.y = _rigd.velocity.y;
			_rigd.velocity = MoveSpeed;
		}
	}
	public virtual void OnTriggerExit2D(Collider2D coll)
	{
		// Only monsters spawned by May are recycled when they leave the "Active" area.
		if (isMay) {
			if (coll.tag == "Active") {
				Singleton<GameData>.Instance.MonsterMay.Remove (this.gameObject);
				this.gameObject.Recycle();
			}
		}
	}
	public virtual void OnTriggerEnter2D(Collider2D coll)
	{
		// Reverses direction, reading the current facing from the sign of the Animation scale. For
		// example, scale x = 1 sets the speed to -|x| and the scale to ScaleLeft.
		if (coll.tag == "Ground" || coll.tag == "MLimit" ||coll.tag == "S1") {
			if(Animation.localScale.x > 0)
			{
				MoveSpeed.x = -Mathf.Abs(MoveSpeed.x);
				Animation.localScale = Singleton<GameData>.Instance.ScaleLeft ;
			}
			else 
			{
				MoveSpeed.x = Mathf.Abs(MoveSpeed.x);
				Animation.localScale = Singleton<GameData>.Instance.ScaleRight;
			}
			return;
		} 
		if (coll.tag == "Bottom") {
			if(isMay)
				Singleton<GameData>.Instance.MonsterMay.Remove(this.gameObject);
			ObjectPoolExtensions.Recycle(this.gameObject);	
			return;
		}  
		if (coll.tag == "CenterUp") {
			BulletKillMonster();
			return;
		}
		// Activates only once per life; later "Active" entries fall through with no effect.
		if (coll.tag == "Active" && !IsActive) {
			MoveSpeed.x = -Mathf.Abs(MoveSpeed.x);
			IsActive = true;
			return;
		}
	}
	public virtual void PlayerFooterHit()
	{

	}
	public virtual void MonsterDie()
	{
		if (CanKill) {
			SoundController.Instance.PlayerSound (SoundController.Instance.MonsterDie1);
			GetComponentInChildren <CircleCollider2D> ().enabled = false;
			GetComponent <BoxCollider2D> ().enabled = false;
			_rigd.gravityScale = 0;
			IsActive = false;
			_rigd.velocity = Vector2.zero;
			// Squashes the sprite to 0.3 of its height for the death pose.
			Animation.localScale = new Vector3 (Animation.localScale.x, 0.3f, 1);
			GetComponentInChildren <Animator> ().Play ("Die");
			IsLife = false;
			if (isMay) {
				Singleton<GameData>.Instance.MonsterMay.Remove (this.gameObject);
				isMay = false;
			}
			// The 0.5 s delay lets the "Die" animation play before recycling.
			Invoke ("EndAnimation", 0.5f);
		} else {
			print ("Cham quai");
		}
	}
	private void EndAnimation()
	{
		ObjectPoolExtensions.Recycle(this.gameObject);	
	}
	public virtual void BulletKillMonster()
	{
		// The IsLife guard means only the first call has any effect.
		if (IsLife) {
			if (isMay) {
				Singleton<GameData>.Instance.MonsterMay.Remove (this.gameObject);
				isMay = false;
			}

			SoundController.Instance.PlayerSound (SoundController.Instance.MonsterDie1);
			GetComponentInChildren <CircleCollider2D> ().enabled = false;
			GetComponent <BoxCollider2D> ().enabled = false;
			IsActive = false;
			IsLife = false;
			_rigd.velocity = Vector2.zero;
			_rigd.AddForce (new Vector2 (0, 200));
			_rigd.AddTorque (200);
			// Removes the rotation freeze so the torque actually spins the body.
			_rigd.constraints = RigidbodyConstraints2D.None;
		}
	}
}
