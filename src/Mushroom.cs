using UnityEngine;

/// <summary>
/// A mushroom rises straight up for half a second, then Init's delayed StartMove hands it to
/// physics; only types 1 and 2 roll, type 3 hangs where it stopped.
/// </summary>
public class Mushroom : MonoBehaviour {
	//Type 1: Nấm thường, ăn vào thành trưởng thành hình dạng khác
	//Type 2: Nấm quái vật, ăn vào nhân đôi hình dạng.
	//Type 3: Nấm đen, không thể ăn, dính vào là chết
	//Important
	public int Type;

	//Flag
	public bool _isMove;
	public bool _canMove;

	//Private
	Rigidbody2D _rigd;
	Vector2 Speed = new Vector2 (2, 0);

	void Awake()
	{
		_rigd = GetComponent<Rigidbody2D> ();
	}

	void OnEnable()
	{
		SoundController.Instance.PlayerSound (SoundController.Instance.MushroomAppear);
		// Reset every enable because pooled objects keep the reversed direction and gravity from
		// their last use.
		Speed.x = 2;
		_rigd.gravityScale = 0;
		_isMove = false;
		// The pickup trigger stays off while rising so the player cannot eat it before it clears
		// the block.
		GetComponentInChildren<CircleCollider2D> ().enabled = false;//Va vào rồi mới ăn dc
	}

	//Func
	public void Init(int type)
	{

		if (type == 1) {//Nếu nấm ăn vào được
			// A small player gets a growth mushroom; a big player gets type 3, which never moves.
			if (GameController.Instance.Player.IsChild) {//Nếu là trẻ em - sẽ to ra
				Type = 1;
				_canMove = true;
				GetComponent<SpriteRenderer> ().sprite = GameData.Instance.NamTo;

				Invoke ("StartMove", 0.5f);
			} else {//Nếu là to - sẽ nhỏ đi
				Type = 3;//Đương nhiên không thể di chuyển
				_canMove = false;
				GetComponent<SpriteRenderer> ().sprite = GameData.Instance.NamDan;

				Invoke ("StartMove", 0.5f);
			}
		} else {
			Type = 2;
			_canMove = true;
			GetComponent<SpriteRenderer> ().sprite = GameData.Instance.NamMang;

			Invoke ("StartMove", 0.5f);
		}
	}

	// Use this for initialization
	void Start () {
		name = "Mushroom";
 	}
	
	// Update is called once per frame
	void Update () {
		if (!_isMove) {
			transform.Translate (Vector2.up * Time.deltaTime * 1);
		} else {
			if (_canMove) {
				// Keep the vertical velocity from gravity and overwrite only the horizontal speed
				// each frame.
				Speed.y = _rigd.velocity.y;
				_rigd.velocity = Speed;
			}
		}
	}

	void StartMove()
	{
		_rigd.velocity = Vector2.zero;

		CircleCollider2D enable = GetComponentInChildren<CircleCollider2D> ();//Set Trigger cho nó ăn đến
		if (enable != null)
			enable.enabled = true;

		_isMove = true;
		if (Type == 1 || Type == 2) {
			_rigd.gravityScale = 1;
			_rigd.velocity = Speed;
		}
	}

	public void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.tag != "Ground")//Chỉ thuần va chạm vào ground mới chuyển hướng
			return;

		// Flip on current motion, not on Speed, so a stalled body with zero x turns to positive.
		if (_rigd.velocity.x > 0) {
			Speed.x = -Mathf.Abs (Speed.x);
		} else {
			Speed.x = Mathf.Abs (Speed.x);
		}


	}
}
