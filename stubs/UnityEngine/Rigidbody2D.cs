// Stand-in for the Unity engine's Rigidbody2D: a body moved by the 2D physics step. A kinematic
// body moves by its velocity; a dynamic one also feels gravity, effector forces and joints. There
// is no rotation and no collision response (the game uses none).
using System;

namespace UnityEngine {
	public sealed class Rigidbody2D : Component {
		Vector2 m_Velocity;
		[NonSerialized] internal Vector2 force, start, next, moveTarget;
		[NonSerialized] internal bool hasMove;

		internal Rigidbody2D() { Physics2D.Register(this); }

		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public bool isKinematic { get; set; }
		public RigidbodyInterpolation2D interpolation { get; set; }
		// The body follows its transform (transforms are synced before each step).
		public Vector2 position { get { return transform.position; } }

		// Moves the body to position at the next physics step.
		public void MovePosition(Vector2 position) { moveTarget = position; hasMove = true; }

		// Every body weighs 1.
		internal float inverseMass { get { return isKinematic ? 0f : 1f; } }
		internal bool live { get { return !destroyed && gameObject.activeInHierarchy; } }

		// Where the body would go this step, before the joints pull on it.
		internal void Integrate(float dt) {
			start = transform.position;
			if (!isKinematic) m_Velocity += (Physics2D.gravity + force * inverseMass) * dt;
			force = Vector2.zero;
			next = hasMove ? moveTarget : start + m_Velocity * dt;
			hasMove = false;
		}

		// Writes the step's motion to the transform; a dynamic body's velocity is the motion it made.
		internal void Finish(float dt) {
			Vector2 move = next - start;
			if (!isKinematic) m_Velocity = move / dt;
			if (move.x != 0f || move.y != 0f) transform.position += new Vector3(move.x, move.y, 0f);
		}
	}
}
