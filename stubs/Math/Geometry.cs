// Stand-in for Unity's math types (not the real engine): Ray, RaycastHit, Bounds.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;
        public Vector3 origin { get; set; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
    }

    /// <summary>
    /// Empty here; Unity's RaycastHit has point, normal, distance and collider.
    /// </summary>
    public struct RaycastHit { }

    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
    }
}
