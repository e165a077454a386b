/*
 * Holds cross-scene game state in static fields, which other scripts read and write directly
 * without an instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameConstantLocal : MonoBehaviour
{
    /// <summary>
    /// GameOVer adds one per Next and treats 15 as the last level.
    /// </summary>
    public static int LevelId = 3;
    public static int Race = 1;

    public static float timer = 0;
    public static bool isEnd = false;

    public static bool timesup = false;
    public static bool LevelCleared = false;
    public static bool gameOver = false;

    public static int parkingPosition = -1;
    public static int spawnMovingCars = 1;

    public static int storeScene;

    public static bool passengerSatisfactionCheck = false;
    /// <summary>
    /// This is a float despite its name. BusColliderController subtracts 5 per penalty, and
    /// GameOVer picks its bonus band from this value.
    /// </summary>
    public static float passengersSatisfactionInt = 0;

    public static bool raceDown = false;
    public static bool repair = false;
    public static bool playerStopping;
    public static string gameMode;
    public static bool timesUp;
    public static int crashes;
    public static bool crashed;
    public static int life;
    public static string localAdId = "com.example.city.coach.bus.parking.android";
    public static bool showLocalAd;
}
