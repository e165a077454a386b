/*
 * Shows a level's objectives one at a time. Start takes the child whose index is LevelId - 1,
 * activates it, and collects that child's own children as the ordered objective list, with the
 * first one shown. Each updateCount call hides the current objective and shows the next one; a
 * call made on the last objective sets GameConstantLocal.LevelCleared instead.
 */
using UnityEngine;

public class TargetObjectives : MonoBehaviour
{

    public int count;


    private int currentLevel;
    public int[] levelTargetCount = {1, 2, 3, 4, 5, 6 , 7, 8 , 9, 10, 11, 12, 13,
        14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30};

    private GameObject[] children;
    private int childrenCount;

    public bool isTargetAchieved;
    
	// Use this for initialization
	void Awake () {
        count = 0;
        isTargetAchieved = false;
    }

    private void Start()
    {

        currentLevel = GameConstantLocal.LevelId - 1;

        if (currentLevel >= 0 && currentLevel < transform.childCount)
        {
            GameObject levelChildren = transform.GetChild(currentLevel).gameObject;
            levelChildren.SetActive(true);
            childrenCount = levelChildren.transform.childCount;
            children = new GameObject[childrenCount];

            for (int i = 0; i < childrenCount; i++)
            {
                children[i] = levelChildren.transform.GetChild(i).gameObject;
            }



            children[0].SetActive(true);
        }
    }
    public void updateCount()
    {


        // With 3 objectives, successive calls move count from 0 to 1 to 2, and the third call sets
        // LevelCleared while the last objective stays visible.
        if (count < (children.Length - 1))
        {
            children[count].SetActive(false);
            count++;
            children[count].SetActive(true);
        }
        else
        {
            GameConstantLocal.LevelCleared = true;
        }
    }


    public Transform Objective()
    {

        return children[count].transform;
    }
    
    /// <summary>
    /// Scans in list order and returns the first active objective, or null when none is active.
    /// </summary>
    public Transform getNextObjective()
    {
        for (int i = 0; i < childrenCount; i++)
        {
            if (children[i].activeSelf)
            {
                return children[i].transform;
            }
        }
        return null;
    }



}
