using UnityEngine;

/// <summary>
/// Hub of the gameplay scene: holds the fader, the stop and gas bars and the objectives that each
/// bus's BusColliderController looks up.
/// </summary>
public class GamePlay : MonoBehaviour {

    public DefaultScreenFader screenFader;
    public GameObject gasFillingBar;
    public GameObject busStopBar;
    public TargetObjectives targetObjectiveScript;
}
