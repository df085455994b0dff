// Stand-in of the Unity engine: the 2D physics components the game touches (BoxCollider2D size/offset,
// Rigidbody2D), plain holders of their values.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public class Rigidbody2D : Component { }
}
