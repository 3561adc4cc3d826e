/*
 * Holds inspector data for rat waves and their entry and exit points, plus helpers for picking
 * targets. Each WavePattern is a list of Wave settings whose point ranges are 1-based positions in
 * EntryPointList and ExitPointList; the Gizmo code draws the points chosen by the wave selected
 * through CurrentWavePatternIndex and CurrentWaveIndex. The comparers order objects by distance
 * from a set startPoint, and SpawnPoint pairs one entry point with the scene's food-tagged objects
 * and the cheese.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Wave{
	/// <summary>
	/// Six per-type flags; by default only the first is set.
	/// </summary>
	public bool[] Rats = {true, false, false, false, false, false };
	public float StartPointRangeFrom = 1.0f;
	public float StartPointRangeTo = 2.0f;

	public float EndPointRangeFrom = 0.0f;
	public float EndPointRangeTo = 0.0f;

	public float MinDuration = 0.25f;
	public float MaxDuration = 0.70f;

    /// <summary>
    /// When set, the Gizmo code draws no exit points.
    /// </summary>
    public bool NearestEndPoint = true;

}

[Serializable]
public class WavePattern {
	public List<Wave> WaveInfo;
    public WavePattern()
    {
        // A new pattern starts with one default wave.
        WaveInfo = new List<Wave>();

        WaveInfo.Add(new Wave());
    }
}

[AddComponentMenu("RogueRats/Rat Wave Generator")]
public class RatWaveGenerator : MonoBehaviour 
{

    [SerializeField]
    [HideInInspector]
    public List<Transform> EntryPointList = new List<Transform>();

    [SerializeField]
    [HideInInspector]
    public List<Transform> ExitPointList = new List<Transform>();

    [SerializeField]
    public Transform EntryPointHead;

    [SerializeField]
    public Transform ExitPointHead;


    [SerializeField]
    public List<WavePattern> WavePatternList;

    
    [SerializeField]
    public bool ViewExitPoints = false;

    
    /// <summary>
    /// A value of -1 means no wave is selected, which turns the Gizmo drawing off.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public int CurrentWavePatternIndex = -1;

    [SerializeField]
    [HideInInspector]
    public int CurrentWaveIndex = -1;

    [SerializeField]
    public bool InspectorDebugMode = true;
    [SerializeField]
    public bool SceneDebugMode = true;





    #region DEBUG

    private void OnDrawGizmosSelected()
    {
        if (CurrentWavePatternIndex == -1 || CurrentWaveIndex == -1 || !SceneDebugMode)
            return;

        Wave wave = WavePatternList[CurrentWavePatternIndex].WaveInfo[CurrentWaveIndex];

        int count = 1;

        Gizmos.color = Color.green;

        //Entry Points
        foreach (Transform startPoint in EntryPointList)
        {
            // Ranges are truncated to int and inclusive; From 1.0 and To 2.0 mark the first two
            // entry points.
            if (count >= (int)wave.StartPointRangeFrom && count <= (int)wave.StartPointRangeTo)
                Gizmos.DrawSphere(startPoint.position, 0.1f);

            ++count;
        }

        count = 1;
        Gizmos.color = Color.red;


        //End Points
        foreach (Transform endPoint in ExitPointList)
        {
            if (wave.NearestEndPoint)
                break;

            // With the default range of 0 to 0 no exit point matches, since counting starts at 1.
            if (count >= (int)wave.EndPointRangeFrom && count <= (int)wave.EndPointRangeTo)
                Gizmos.DrawSphere(endPoint.position, 0.1f);

            ++count;
        }


    }

    #endregion

}

/// <summary>
/// Sorts objects by distance from startPoint, nearest first; equal distances compare as 0.
/// </summary>
public class GameObjectComparer : IComparer<GameObject>
{
    public Transform startPoint;
    public int Compare(GameObject target1, GameObject target2)
    {
        float firstDistance = Vector3.Distance(startPoint.position, target1.transform.position);
        float secondDistance = Vector3.Distance(startPoint.position, target2.transform.position);

        if (firstDistance > secondDistance)
            return 1;
        // Equal distances return 0, so List.Sort may leave such objects in either order.
        return firstDistance < secondDistance ? -1 : 0;
    }
}


public class TransformComparer : IComparer<Transform>
{
    /// <summary>
    /// startPoint must be set before sorting.
    /// </summary>
    public Transform startPoint;
    public int Compare(Transform target1, Transform target2)
    {
        float firstDistance = Vector3.Distance(startPoint.position, target1.position);
        float secondDistance = Vector3.Distance(startPoint.position, target2.position);

        if(firstDistance > secondDistance)
            return 1;
        return firstDistance < secondDistance ? -1 : 0;
    }
}




public class SpawnPoint
{
    public Transform StartPoint;
    public List<GameObject> FoodList;

    public SpawnPoint(Transform startPoint)
    {
        this.StartPoint = startPoint;
        // The cheese, if present, is appended after all food items, so it is always last.
        FoodList = new List<GameObject>(GameObject.FindGameObjectsWithTag("FoodItem"));

        GameObject cheese = GameObject.FindGameObjectWithTag("Cheese");

        if (cheese != null)
        {
            FoodList.Add(cheese);
        }
    }

    public void Display()
    {
        foreach(GameObject g in FoodList)
        {
            // IndexOf rescans the list for each item.
            Debug.Log("Index " + FoodList.IndexOf(g) + "    Name :  " + g.gameObject.name);
        }
    }
}
