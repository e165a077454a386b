// Stand-in for EVP, the vehicle physics library the buses use: a plain stand-in with no physics,
// so nothing moves. It keeps the input a bus is given (throttle, brake), its brake force, the
// engine sound's state and the camera's target, so that the game's scripts can drive them.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float maxBrakeForce;
        /// <summary>1 forward, -1 reverse, 0 none.</summary>
        public float throttleInput;
        public float brakeInput;
    }

    /// <summary>The on-screen pedals' input, handed to the bus's VehicleController.</summary>
    public class VehicleStandardInput : MonoBehaviour
    {
        float forward, reverse, brake;

        public void onForwardDown() { forward = 1; Apply(); }
        public void onForwardUp() { forward = 0; Apply(); }
        public void onReverseDown() { reverse = 1; Apply(); }
        public void onReverseup() { reverse = 0; Apply(); }
        public void onBrakeDown() { brake = 1; Apply(); }
        public void onBrakeUp() { brake = 0; Apply(); }

        void Apply()
        {
            VehicleController vehicle = GetComponent<VehicleController>();
            vehicle.throttleInput = forward - reverse;
            vehicle.brakeInput = brake;
        }
    }

    public class VehicleAudio : MonoBehaviour
    {
        public bool engineSound;

        public void PlayEngineSound() { engineSound = true; }
        public void StopEngineSound() { engineSound = false; }
    }

    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target;
    }
}
