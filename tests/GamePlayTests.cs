/*
 * Drives the GamePlay scene through the GameTest helpers. Each test sets static game state or
 * PlayerPrefs, loads the scene, and sends text commands such as clicks, trigger enters and exits,
 * bumps and waits. It then checks objects, components and saved values. When no LevelId is set,
 * the constructor's level 3 applies, so the Level3 stops form the route.
 */
using System.IO;
using EVP;
using Play;
using UnityEngine;
using Xunit;

public class GamePlayTests : GameTest
{
    [Fact]
    public void LevelStartDrivesTheSelectedBusFromTheFirstStop()
    {
        // Bus 2 is selected but not owned, so the first load is expected to fail; marking Bus2 as
        // owned with 1 lets the second load succeed.
        PlayerPrefs.SetInt("BusSelected", 2);
        GameConstantLocal.LevelId = 1;
        Assert.False(Scenes.Load("GamePlay"));
        PlayerPrefs.SetInt("Bus2", 1);
        Load("GamePlay");
        GameObject bus = Obj("Bus2");
        Assert.True(bus.activeSelf);
        Assert.Same(bus.transform, Obj("EddyCam").GetComponent<VehicleCameraController>().target);
        Assert.True(Obj("Level1").transform.GetChild(0).gameObject.activeSelf);
        // Level 1 starts with 300 seconds on the clock, the value the time tests below count down
        // from.
        Assert.Equal(300f, GameConstantLocal.timer);
        Assert.True(Obj("StartEngineHint").activeSelf);
        Do("click onClickHeadLights");
        Assert.True(bus.transform.GetChild(6).gameObject.activeSelf);
    }

    [Fact]
    public void EngineStartStopSwitchesSoundAudioAndIcon()
    {
        GameConstantLocal.LevelId = 1;
        Load("GamePlay");
        VehicleAudio audio = Obj("Bus0").GetComponent<VehicleAudio>();
        AudioSource sound = Obj("EngineStartSound").GetComponent<AudioSource>();
        // One button toggles the engine: the first click turns on engine audio, the start sound
        // and the icon and hides the hint, and the second turns all four off.
        Do("click onClickEngineStartStop");
        Assert.True(audio.enabled && audio.engineSound && sound.isPlaying && Obj("EngineIcon").activeSelf);
        Assert.False(Obj("StartEngineHint").activeSelf);
        Do("click onClickEngineStartStop");
        Assert.False(audio.enabled || audio.engineSound || sound.isPlaying || Obj("EngineIcon").activeSelf);
    }

    [Fact]
    public void PedalsAndGearDriveTheBusOnlyWithTheEngineOn()
    {
        Load("GamePlay");
        Transform bus = Obj("Bus0").transform;
        VehicleController vehicle = bus.GetComponent<VehicleController>();
        // With the engine off, the pedal only brings back the start hint and throttle stays 0.
        Do("click onRaceDown");
        Assert.True(Obj("StartEngineHint").activeSelf);
        Assert.Equal(0, vehicle.throttleInput);

        Do("click onClickEngineStartStop", "click onRaceDown");
        Assert.Equal(1, vehicle.throttleInput);
        // Releasing the pedal drops throttle to 0 and sets brake input to 1, so the bus brakes
        // whenever no pedal is held.
        Do("click onRaceUp");
        Assert.Equal(0, vehicle.throttleInput);
        Assert.Equal(1, vehicle.brakeInput);

        // Motion switches to reverse, after which the same pedal gives throttle -1, shows child 8
        // and the Reverse icon, and clears GearUp.
        Do("click Motion", "click onRaceDown");
        Assert.Equal(-1, vehicle.throttleInput);
        Assert.Equal(0, vehicle.brakeInput);
        Assert.True(bus.GetChild(8).gameObject.activeSelf && Obj("Reverse").activeSelf);
        Assert.False(Obj("Forward").activeSelf || Obj("Gear").GetComponent<Animator>().bools["GearUp"]);

        // Holding the brake raises maxBrakeForce to 300000 and shows child 7; releasing hides it
        // and restores 800.
        Do("click onBrakeDown");
        Assert.True(bus.GetChild(7).gameObject.activeSelf);
        Assert.Equal(300000, vehicle.maxBrakeForce);
        Do("click onBrakeUp");
        Assert.False(bus.GetChild(7).gameObject.activeSelf);
        Assert.Equal(800, vehicle.maxBrakeForce);
    }

    [Fact]
    public void IndicatorsBlinkExcludeEachOtherAndTurnOff()
    {
        Load("GamePlay");
        Transform bus = Obj("Bus0").transform;
        GameObject head = bus.GetChild(6).gameObject, left = bus.GetChild(9).GetChild(0).gameObject, right = bus.GetChild(9).GetChild(1).gameObject;
        Do("click onClickHeadLights", "click onClickHeadLights");
        Assert.False(head.activeSelf);

        Do("click onClickTurnLeftIndicator");
        Assert.True(left.activeSelf);
        // The left indicator is lit at the click, dark after 1 second and lit again by 1.8
        // seconds.
        Do("wait 1");
        Assert.False(left.activeSelf);
        Do("wait 0.8");
        Assert.True(left.activeSelf);

        // The right indicator switches the left one off; a second click turns it off, and 3
        // seconds of waiting confirm neither comes back.
        Do("click onClickTurnRightIndicator");
        Assert.False(left.activeSelf);
        Assert.True(right.activeSelf);
        Do("click onClickTurnRightIndicator", "wait 3");
        Assert.False(left.activeSelf || right.activeSelf);
    }

    [Fact]
    public void PickUpFillsTheBarOnlyOnBothTriggersUnlessTheBusLeavesThenBoardsThePassengers()
    {
        Load("GamePlay");
        // Level3's first child is the first stop, and its first child holds the waiting
        // passengers.
        Transform level = Obj("Level3").transform;
        Transform passengers = level.GetChild(0).GetChild(0);
        // One trigger enter shows the stop bar but leaves it empty, because filling needs both
        // triggers.
        Do("enter", "wait 1");
        Assert.True(Obj("BusStopBar").activeSelf);
        Assert.Equal(0, Fill(Obj("BusStopBar")));
        // With both triggers entered the bar fills for a second; after one exit it does not rise,
        // and one second later it lies between 0.4 and the value read at the exit.
        Do("enter", "wait 1", "exit");
        float fill = Fill(Obj("BusStopBar"));
        Do("wait 1");
        Assert.InRange(Fill(Obj("BusStopBar")), 0.4f, fill);

        // Two more enters give both triggers again, and 8 seconds of filling open the door and
        // switch to the passengers' camera.
        Do("enter", "enter", "wait 8");
        Assert.True(Obj("Door").GetComponent<Animator>().bools["DoorOpen"] && Obj("PassengersViewCam").GetComponent<Camera>().enabled);
        // Four seconds later the stop and its group are hidden, the passengers walk along
        // PassengersPath, satisfaction checking starts, the next stop appears and the bar is back
        // at 0.
        Do("wait 4");
        Assert.False(passengers.gameObject.activeSelf || level.GetChild(0).gameObject.activeSelf);
        Assert.True(passengers.GetChild(0).GetComponent<Animator>().bools["Walk"]);
        Assert.Same(Obj("PassengersPath").GetComponent<SWS.PathManager>(), passengers.GetChild(1).GetComponent<SWS.splineMove>().pathContainer);
        Assert.True(passengers.GetChild(1).GetComponent<SWS.splineMove>().moving);
        Assert.True(GameConstantLocal.passengerSatisfactionCheck);
        Assert.True(level.GetChild(1).gameObject.activeSelf);
        Assert.Equal(0, Fill(Obj("BusStopBar")));
    }

    [Fact]
    public void DropOffShowsThePassengersWalkingOffOnTheStopsCamera()
    {
        Load("GamePlay");
        // Two updateCount calls move the objective from the first stop to the third, child 2.
        TargetObjectives objectives = Object.FindObjectOfType<TargetObjectives>();
        objectives.updateCount();
        objectives.updateCount();
        Transform stop = objectives.Objective(), passengers = stop.GetChild(0);
        Assert.False(passengers.gameObject.activeSelf);
        Do("enter", "enter", "wait 8");
        Assert.True(passengers.gameObject.activeSelf && stop.GetChild(1).GetComponent<Camera>().enabled);
        Assert.Contains("Walk", passengers.GetChild(0).GetComponent<Animator>().triggers);
        Assert.True(passengers.GetChild(1).GetComponent<SWS.splineMove>().moving);
        // After 4 more seconds the passengers and the stop's camera are off, and finishing this
        // stop has cleared the level.
        Do("wait 4");
        Assert.False(passengers.gameObject.activeSelf || stop.GetChild(1).GetComponent<Camera>().enabled);
        Assert.True(GameConstantLocal.LevelCleared);
    }

    [Fact]
    public void RefuelFillsTheGasBarAndMovesOn()
    {
        Load("GamePlay");
        TargetObjectives objectives = Object.FindObjectOfType<TargetObjectives>();
        // One updateCount moves to the second stop, where refuelling happens.
        objectives.updateCount();
        GameObject stop = objectives.Objective().gameObject, bar = Obj("GasFillingBar");
        Do("enter", "enter", "wait 1");
        Assert.True(bar.activeSelf);
        // One second in, the gas bar is about half full; three more seconds finish it, hide the
        // stop and bar, reset the fill and show the next objective.
        Assert.InRange(Fill(bar), 0.4f, 0.6f);
        Do("wait 3");
        Assert.False(stop.activeSelf || bar.activeSelf);
        Assert.Equal(0, Fill(bar));
        Assert.True(objectives.Objective().gameObject.activeSelf);
    }

    [Fact]
    public void ContactsCostSatisfactionOnceCheckingIsOnAtMostEveryTwoSecondsEvenAfterLeavingAStop()
    {
        Load("GamePlay");
        GameConstantLocal.passengersSatisfactionInt = 7;
        // Contacts are ignored until passengerSatisfactionCheck is on, which is set directly here
        // rather than by completing a pick-up.
        Do("bump");
        Assert.Equal(7, GameConstantLocal.passengersSatisfactionInt);
        GameConstantLocal.passengerSatisfactionCheck = true;
        // Two contacts at once cost 5 only once (7 to 2); after 2 seconds another costs 5 again (2
        // to -3), so the value can fall below zero.
        Do("bump", "bump");
        Assert.Equal(2, GameConstantLocal.passengersSatisfactionInt);
        Do("wait 2", "bump");
        Assert.Equal(-3, GameConstantLocal.passengersSatisfactionInt);
        Do("wait 2", "bump");
        Assert.Equal(-3, GameConstantLocal.passengersSatisfactionInt);
        GameConstantLocal.passengersSatisfactionInt = 10;
        // Passing through a stop does not end the checking: a contact afterwards takes the value
        // from 10 to 0.
        Do("wait 2", "enter", "exit", "wait 2", "bump");
        Assert.Equal(0, GameConstantLocal.passengersSatisfactionInt);
    }

    [Fact]
    public void TheTimeBarCountsDownToTimeUp()
    {
        GameConstantLocal.LevelId = 1;
        Load("GamePlay");
        // Half of level 1's 300 seconds leaves the time bar at 0.5; timesup is set only once the
        // full time has passed.
        Do("wait 150");
        Assert.Equal(0.5f, Fill(Obj("TimeBar")), 2);
        Assert.False(GameConstantLocal.timesup);
        Do("wait 150.1");
        Assert.True(GameConstantLocal.timesup);
    }

    [Fact]
    public void AClearedLevelRecordsProgressAndShowsTheResultsAndARestartPlaysAgain()
    {
        // Program.Main reads these commands from standard input, plays level 1 in NormalMode until
        // it is cleared, reports the unknown fly command, keeps going, and writes scene changes to
        // the captured output.
        System.Console.SetIn(new StringReader("click onClickEngineStartStop\nenter\nenter\nwait 15\nfly\nshow\n"));
        Program.Main(new[] { "GamePlay", "1", "NormalMode" });
        Assert.Contains("scene Game Over (build index 4)\n", output.ToString());
        Assert.Contains("unknown command 'fly'", output.ToString());
        Assert.True(Obj("LevelCleared").activeSelf && Obj("Mission").activeSelf);
        // Progress is persisted to PlayerPrefs.txt, so NormalLevel 1 is checked in the file rather
        // than in memory.
        Assert.Contains("NormalLevel 1", File.ReadAllText("PlayerPrefs.txt"));

        Do("click OnClickRestart", "wait 3");
        Assert.Equal("GamePlay", Scene());
    }

    [Fact]
    public void TimeUpEndsInTheResults()
    {
        GameConstantLocal.LevelId = 1;
        Load("GamePlay");
        Do("wait 305");
        Assert.Equal("Game Over", Scene());
        Assert.True(Obj("TimesUp").activeSelf);
        Assert.False(Obj("LevelCleared").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("NormalLevel"));
    }

    [Fact]
    public void AdventureProgressAdvancesOnlyFromTheHighestUnlockedLevel()
    {
        // Level 26 runs in AdventureMode with 100 seconds left; the clear is forced by setting
        // LevelCleared after Load, and 3 seconds let the level's ending run.
        GameConstantLocal.LevelId = 26;
        GameConstantLocal.gameMode = "AdventureMode";
        GameConstantLocal.timer = 100;
        PlayerPrefs.SetInt("AdventureLevel", 1);
        Load("GamePlay");
        GameConstantLocal.LevelCleared = true;
        Do("wait 3");
        Assert.Equal(2, PlayerPrefs.GetInt("AdventureLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("NormalLevel"));

        // Clearing level 26 again when AdventureLevel is already 2 leaves it at 2, so replays do
        // not keep raising progress.
        Load("GamePlay");
        GameConstantLocal.LevelCleared = true;
        Do("wait 3");
        Assert.Equal(2, PlayerPrefs.GetInt("AdventureLevel"));
    }

    [Fact]
    public void LeavingGamePlayLoadsTheMenuTheLevelOrTheResults()
    {
        Load("GamePlay");
        // LoadNextScene leads to the results, LoadCurrentScene rebuilds GamePlay with new objects,
        // and SelectLevel goes to MainMenu.
        Do("click LoadNextScene");
        Assert.Equal("Game Over", Scene());
        Load("GamePlay");
        GameObject before = Obj("Vehicles");
        Do("click LoadCurrentScene");
        Assert.Equal("GamePlay", Scene());
        Assert.NotSame(before, Obj("Vehicles"));
        Do("click SelectLevel");
        Assert.Equal("MainMenu", Scene());
    }

    [Fact]
    public void ObjectiveLookUpsGiveTheCurrentStop()
    {
        Load("GamePlay");
        TargetObjectives objectives = Object.FindObjectOfType<TargetObjectives>();
        Transform level = Obj("Level3").transform;
        Assert.Same(level.GetChild(0), objectives.Objective());
        Assert.Same(level.GetChild(0), objectives.getNextObjective());
        objectives.updateCount();
        Assert.Same(level.GetChild(1), objectives.Objective());
        Assert.Same(level.GetChild(1), objectives.getNextObjective());
        // After three advances in all, the objective is still child 2 and LevelCleared is set.
        objectives.updateCount();
        objectives.updateCount();
        Assert.Same(level.GetChild(2), objectives.Objective());
        Assert.True(GameConstantLocal.LevelCleared);
    }
}
