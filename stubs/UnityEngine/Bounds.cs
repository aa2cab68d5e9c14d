// Stand-in for UnityEngine.Bounds: an axis-aligned box by center and extents.
namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 center_;
        private Vector3 extents_;

        public Bounds(Vector3 center, Vector3 size)
        {
            center_ = center;
            extents_ = size * 0.5f;
        }

        public Vector3 center { get => center_; set => center_ = value; }
        public Vector3 extents { get => extents_; set => extents_ = value; }
        public Vector3 size { get => extents_ * 2f; set => extents_ = value * 0.5f; }
        public Vector3 min => center_ - extents_;
        public Vector3 max => center_ + extents_;
    }
}
