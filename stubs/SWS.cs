// Stand-in for SWS, the waypoint library the passengers walk with: plain, nothing moves; a walker
// is only marked as moving along the path it was given.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour { }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public bool moving;

        public void StartMove()
        {
            moving = true;
        }
    }
}
