// Stand-in for Unity's 2D physics components: stored values only; the host calls the collision callbacks (Moteur.Envoyer).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        bool endormi;
        public float gravityScale = 1;
        public void Sleep() => endormi = true;
        public void WakeUp() => endormi = false;
        public bool IsSleeping() => endormi;
    }

    public class Collider2D : Behaviour { }

    public class EdgeCollider2D : Collider2D
    {
        Vector2[] pointsInternes = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public Vector2[] points { get => (Vector2[])pointsInternes.Clone(); set => pointsInternes = (Vector2[])value.Clone(); }
        public int pointCount => pointsInternes.Length;
    }

    public class Collision2D { }
}
