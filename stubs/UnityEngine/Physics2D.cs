// Stand-in for the Unity engine's 2D physics: box colliders whose overlaps Host reports as
// OnCollisionEnter2D or OnTriggerEnter2D. No gravity and no push-out.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position;
            Vector3 b = other.transform.position;
            return System.Math.Abs(a.x - b.x) * 2 < size.x + other.size.x
                && System.Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }

        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }
}
