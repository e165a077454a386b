/*
 * Builds each scene's objects in code when the engine asks for them, wiring the game scripts'
 * public fields to placeholder objects. Load first refuses the driving scenes for an unowned bus,
 * then registers buildOrder and Build with SceneManager, so that later LoadScene calls from
 * scripts rebuild through the same path. Engine.Load then clears the old objects, calls Build and
 * wakes the scripts. Child order is the order of the Make calls, so the sequence here fixes the
 * indices that scripts and Program reach with GetChild.
 */
using EVP;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Builds each scene's objects in code, as Unity would load them from the scene files, with the
    /// scripts' public fields wired as the Inspector would. There is no art: objects are blank
    /// placeholders with plain names.
    /// </summary>
    public static class Scenes
    {
        /// <summary>Unity's build settings, which the scripts' LoadScene calls rely on.</summary>
        public static readonly string[] buildOrder = { "MainMenu", "LevelSelection", "VehicleSelection", "GamePlay", "Game Over", "Store" };

        /// <summary>
        /// Hands the build order and the builder to the engine and loads the scene. GamePlay and
        /// Game Over drive the selected bus, so, as VehicleSelection's Select, they need it owned:
        /// false when it is locked.
        /// </summary>
        public static bool Load(string scene)
        {
            // GetInt gives 0 for a missing key, so a fresh save selects bus 0.
            int bus = PlayerPrefs.GetInt("BusSelected");
            // Bus 0 needs no ownership key; bus 2, for example, is allowed only when PlayerPrefs
            // holds Bus2 = 1.
            if ((scene == "GamePlay" || scene == "Game Over") && bus != 0 && PlayerPrefs.GetInt("Bus" + bus) != 1)
                return false;
            // Set on every load, so the builder and the build order are in place before
            // Engine.Load calls build.
            SceneManager.buildOrder = buildOrder;
            SceneManager.build = Build;
            Engine.Load(scene);
            return true;
        }

        /// <summary>MainMenu and LevelSelection hold no script of this project: they load empty.</summary>
        static void Build(string scene)
        {
            // Any other name builds nothing, so MainMenu and LevelSelection load with no objects.
            if (scene == "VehicleSelection") BuildVehicleSelection();
            else if (scene == "GamePlay") BuildGamePlay();
            else if (scene == "Game Over") BuildGameOver();
            else if (scene == "Store") BuildStore();
        }

        /// <summary>
        /// The parent is set before the flag. An inactive parent keeps its children out of the
        /// hierarchy, and because Engine.Load wakes scripts only after building, an object made
        /// inactive gets no Awake at load.
        /// </summary>
        static GameObject Make(string name, GameObject parent = null, bool active = true)
        {
            GameObject obj = new GameObject(name);
            if (parent != null) obj.transform.SetParent(parent.transform);
            obj.SetActive(active);
            return obj;
        }

        /// <summary>
        /// Returns the new component rather than the object; the object stays reachable through its
        /// gameObject.
        /// </summary>
        static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
        {
            return Make(name, parent, active).AddComponent<T>();
        }

        static void BuildVehicleSelection()
        {
            VehicleSelection script = Make<VehicleSelection>("VehicleSelection");
            script.buttonClick = Make<AudioSource>("ButtonClick");
            script.Buses = Make("Buses");
            // Six inactive rotators become children 0 to 5 of Buses, named Bus0 to Bus5.
            for (int i = 0; i < 6; i++)
                Make<BusRotator>("Bus" + i, script.Buses, false);
            script.prevButton = Make("Previous");
            script.nextButton = Make("Next");
            script.selectButton = Make("Select");
            script.buyButton = Make("Buy");
            script.lockImage = Make("Lock");
            script.priceDetail = Make("PriceDetail");
            // The price text sits under PriceDetail, so it is hidden whenever that panel is.
            script.gunPrice = Make<Text>("Price", script.priceDetail);
            script.currentCash = Make<Text>("Coins");
            script.busProperties = Make("BusProperties");
            // BusProperties gets Speed, Braking and Acceleration as children 0 to 2, and each of
            // them holds one Image named Bar.
            foreach (string stat in new[] { "Speed", "Braking", "Acceleration" })
                Make<Image>("Bar", Make(stat, script.busProperties));
            // These three screens start inactive.
            script.confirmationScreen = Make("Confirmation", null, false);
            script.insufficientCash = Make("InsufficientCash", null, false);
            script.loadingScreen = Make("Loading", null, false);
        }

        static void BuildGamePlay()
        {
            // HUD children 0 to 10 are the items BusColliderController hides during a stop.
            GameObject hud = Make("HUD");
            // In this order, Accelerator is child 0, Gear is 2, TimeBar is 7 and Minimap is 10.
            foreach (string item in new[] { "Accelerator", "BrakePedal", "Gear", "EngineButton", "HeadLightsButton",
                "LeftIndicatorButton", "RightIndicatorButton", "TimeBar", "SelectLevelButton", "RestartButton", "Minimap" })
                Make(item, hud);
            GameObject gear = hud.transform.GetChild(2).gameObject;
            gear.AddComponent<Animator>();
            Make("Forward", gear);
            Make("Reverse", gear, false);
            Image timeFilled = hud.transform.GetChild(7).gameObject.AddComponent<Image>();
            // The two bars come after Minimap as children 11 and 12, outside the range that is
            // hidden at a stop.
            Image busStopBar = Make<Image>("BusStopBar", hud);
            Image gasFillingBar = Make<Image>("GasFillingBar", hud);
            // An Image starts full, so both bars are emptied here.
            busStopBar.fillAmount = gasFillingBar.fillAmount = 0;

            VehicleManagerLocal manager = Make<VehicleManagerLocal>("Vehicles");
            manager.startEngineAnim = Make("StartEngineHint", hud, false);
            manager.EngineImage = Make("EngineIcon", hud, false);
            manager.gear = gear;
            manager.engineStartSound = Make<AudioSource>("EngineStartSound");
            manager.indicator = Make<AudioSource>("IndicatorSound");
            manager.eddyCam = Make("EddyCam");
            manager.eddyCam.AddComponent<Camera>();
            manager.eddyCam.AddComponent<VehicleCameraController>();
            // Each bus's children come out as Door 0, DoorCam 1, PassengersViewCam 2,
            // PassengersPath 3, Body 4 and Wheels 5, followed by the four light groups.
            for (int i = 0; i < 6; i++)
            {
                // Buses start inactive, so none of their scripts wakes until a bus is switched on.
                GameObject bus = Make("Bus" + i, manager.gameObject, false);
                bus.AddComponent<Rigidbody>();
                bus.AddComponent<VehicleController>();
                bus.AddComponent<VehicleStandardInput>();
                // The engine audio starts disabled.
                bus.AddComponent<VehicleAudio>().enabled = false;
                BusColliderController controller = bus.AddComponent<BusColliderController>();
                controller.Bus = bus;
                controller.canvas = hud;
                controller.doorAnim = Make<Animator>("Door", bus);
                controller.busDoorCam = Make<Camera>("DoorCam", bus);
                controller.busPassengersViewCam = Make<Camera>("PassengersViewCam", bus);
                controller.busDoorCam.enabled = controller.busPassengersViewCam.enabled = false;
                controller.waypoint = Make<PathManager>("PassengersPath", bus);
                Make("Body", bus);
                Make("Wheels", bus);
                // Children 6 to 9: the light groups VehicleManagerLocal binds.
                Make("HeadLights", bus, false);
                Make("BrakeLights", bus, false);
                Make("ReverseLights", bus, false);
                GameObject indicators = Make("Indicators", bus);
                Make("Left", indicators, false);
                Make("Right", indicators, false);
            }

            // The Car collider is an active root object, so Program's bump can find it by name.
            Make<Collider>("Car").gameObject.tag = "Car";
            Make<Timer>("Timer").timeFilled = timeFilled;

            // Level n holds levelTargetCount[n-1] stops; kinds go pick-up, refuel, drop-off in turn.
            TargetObjectives objectives = Make<TargetObjectives>("TargetObjectives");
            string[] kinds = { "PassengersPick", "FillGas", "PassengersDrop" };
            // Twenty inactive level groups; levelTargetCount needs at least twenty entries, or the
            // indexing below throws.
            for (int level = 1; level <= 20; level++)
            {
                GameObject levelObject = Make("Level" + level, objectives.gameObject, false);
                for (int i = 0; i < objectives.levelTargetCount[level - 1]; i++)
                {
                    // With the index taken mod 3, the fourth stop is a pick-up again and the fifth
                    // is a refuel, named "Stop5 FillGas".
                    string kind = kinds[i % 3];
                    GameObject stop = Make("Stop" + (i + 1) + " " + kind, levelObject, false);
                    // Drop-off stops start with their passenger group inactive, and the others
                    // show theirs.
                    GameObject passengers = Make("Passengers", stop, kind != "PassengersDrop");
                    for (int p = 1; p <= 2; p++)
                    {
                        PassengersAi passenger = Make<PassengersAi>("Passenger" + p, passengers);
                        passenger.anim = passenger.gameObject.AddComponent<Animator>();
                        passenger.gameObject.AddComponent<splineMove>();
                    }
                    Make<Camera>("StopCam", stop).enabled = false;
                    Make("Marker", stop);
                    // Triggers becomes the stop's child 3 after Passengers, StopCam and Marker,
                    // the index FindTriggers relies on; both colliders are tagged with the stop's
                    // kind.
                    GameObject triggers = Make("Triggers", stop);
                    Make<Collider>("Trigger1", triggers).gameObject.tag = kind;
                    Make<Collider>("Trigger2", triggers).gameObject.tag = kind;
                }
            }

            // The hub is made last, once every object its fields point to exists.
            GamePlay hub = Make<GamePlay>("GamePlay");
            hub.screenFader = hub.gameObject.AddComponent<DefaultScreenFader>();
            hub.busStopBar = busStopBar.gameObject;
            hub.gasFillingBar = gasFillingBar.gameObject;
            hub.targetObjectiveScript = objectives;
        }

        static void BuildGameOver()
        {
            GameOVer script = Make<GameOVer>("GameOver");
            script.buttonClick = Make<AudioSource>("ButtonClick");
            script.currentCash = Make<Text>("Coins");
            script.timesUp = Make("TimesUp", null, false);
            script.levelCleared = Make("LevelCleared", null, false);
            script.AllLevelsCleared = Make("AllLevelsCleared", null, false);
            script.rateUsScreen = Make("RateUs", null, false);
            script.missionScreen = Make("Mission", null, false);
            // The result texts sit under the Mission screen and share its visibility.
            script.missionColpletion = Make<Text>("MissionCompletion", script.missionScreen);
            script.passengerSatisfaction = Make<Text>("PassengerSatisfaction", script.missionScreen);
            script.coachBonus = Make<Text>("CoachBonus", script.missionScreen);
            script.timeBonus = Make<Text>("TimeBonus", script.missionScreen);
            script.total = Make<Text>("Total", script.missionScreen);
            script.faces = Make("Faces", script.missionScreen);
            // The faces become children 0 to 3 in the order Angry, Sad, Neutral, Happy, all
            // inactive.
            foreach (string face in new[] { "Angry", "Sad", "Neutral", "Happy" })
                Make(face, script.faces, false);
            script.removeAds = Make("RemoveAds");
            script.removeAds_summary = Make("RemoveAdsSummary");
            script.rewardedVideoButton = Make("RewardedVideo");
            script.rewardedVideoButtonShadow = Make("RewardedVideoShadow");
            // The reward panel starts inactive; its Message child holds Title 0 and Text 1.
            script.reward = Make("Reward", null, false);
            GameObject message = Make("Message", script.reward);
            Make<Text>("Title", message);
            Make<Text>("Text", message);
            script.loadingScreen = Make("Loading", null, false);
        }

        static void BuildStore()
        {
            Store store = Make<Store>("Store");
            store.buttonClick = Make<AudioSource>("ButtonClick");
            store.currentCash = Make<Text>("Coins");
        }
    }
}
