// Stand-in for the Unity engine's 2D physics: Rigidbody2D, colliders and Collision2D (no simulation; contacts come from the host).
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezePosition = 3,
		FreezeRotation = 4,
		FreezeAll = 7
	}

	// Bodies do not move by themselves; a force changes the velocity as one fixed step (0.02 s, mass 1) would.
	public class Rigidbody2D : Component
	{
		[field: SerializeField] public Vector2 velocity { get; set; }
		[field: SerializeField] public float angularVelocity { get; set; }
		[field: SerializeField] public float gravityScale { get; set; } = 1;
		[field: SerializeField] public RigidbodyConstraints2D constraints { get; set; }

		public void AddForce(Vector2 force) => velocity += force * 0.02f;
		public void AddTorque(float torque) => angularVelocity += torque * 0.02f;
	}

	public class Collider2D : Behaviour
	{
		[field: SerializeField] public bool isTrigger { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		[field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
	}

	public class CircleCollider2D : Collider2D { }

	public class PolygonCollider2D : Collider2D
	{
		[field: SerializeField] public Vector2[] points { get; set; } = new Vector2[0];
	}

	public class Collision2D
	{
		public Collision2D(Collider2D other)
		{
			collider = other;
			gameObject = other.gameObject;
		}

		public Collider2D collider { get; }
		public GameObject gameObject { get; }
	}
}
