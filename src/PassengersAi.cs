using UnityEngine;

/// <summary>
/// A passenger at a stop; BusColliderController sets its Walk animation.
/// </summary>
public class PassengersAi : MonoBehaviour {

    public Animator anim;
}
