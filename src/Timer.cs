/*
 * Counts down the level time held in GameConstantLocal.timer and draws it as a fill bar. Start
 * first sets the time for the current LevelId and then stores that starting value as the divisor,
 * so these two steps must stay in this order. Each physics step subtracts the elapsed time until
 * the timer reaches zero and then sets timesup. Nothing changes any more once isEnd is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

    private float timeDivider;

    public Image timeFilled;
	// Use this for initialization
	void Start () {
        levelTimer();

        // This is read after levelTimer so that the bar starts full. A LevelId outside 1 to 20
        // leaves the timer at whatever value it already held.
        timeDivider = GameConstantLocal.timer;
	}


    void FixedUpdate() {
        if (!GameConstantLocal.isEnd)
        {
            if (GameConstantLocal.timer > 0)
            {
                GameConstantLocal.timer -= Time.deltaTime;
                // The fill is remaining time over starting time. Level 2 starts at 600 s, so after
                // 150 s the bar shows 450 / 600 = 0.75.
                timeFilled.fillAmount = GameConstantLocal.timer / timeDivider;
            }

            else
            {
                // This is raised once the timer is at or below zero. The last subtraction can
                // leave the timer slightly negative.
                GameConstantLocal.timesup = true;
            }
        }
    }

    public void levelTimer()
    {
        switch (GameConstantLocal.LevelId)
        {
            case 1:
                GameConstantLocal.timer = 300f;
                break;
            case 2:
                GameConstantLocal.timer = 60 * 10;
                break;
            case 3:
                GameConstantLocal.timer = 60 * 10;
                break;
            case 4:
                GameConstantLocal.timer = 60 * 10;
                break;
            case 5:
                GameConstantLocal.timer = 60 * 15;
                break;
            case 6:
                GameConstantLocal.timer = 60 * 15;
                break;
            case 7:
                GameConstantLocal.timer = 60 * 20;
                break;
            case 8:
                GameConstantLocal.timer = 60 * 25;
                break;
            case 9:
                GameConstantLocal.timer = 60 * 25;
                break;
            case 10:
                GameConstantLocal.timer = 60 * 30;
                break;
            case 11:
                GameConstantLocal.timer = 60 * 35;
                break;
            case 12:
                GameConstantLocal.timer = 60 * 40;
                break;
            case 13:
                GameConstantLocal.timer = 60 * 40;
                break;
            case 14:
                GameConstantLocal.timer = 60 * 45;
                break;
            case 15:
                GameConstantLocal.timer = 60 * 50;
                break;
            case 16:
                GameConstantLocal.timer = 3100f;
                break;
            case 17:
                GameConstantLocal.timer = 3400f;
                break;
            case 18:
                GameConstantLocal.timer = 3400f;
                break;
            case 19:
                GameConstantLocal.timer = 3700f;
                break;
            case 20:
                GameConstantLocal.timer = 4000f;
                break;

        }
    }
}
