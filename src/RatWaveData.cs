/*
 * Holds inspector-edited rat waves: each wave is a list of instructions giving an action, rat
 * type, rat count, spawn index and wait.
 */
using UnityEngine;
using System.Collections.Generic;

public class RatWaveData : MonoBehaviour {

    [SerializeField]
    public List<RatWaveDetails> ratWavesList;
	
}

[System.Serializable]
public class RatWaveDetails
{
    public List<Instruction> instructionList;

}

[System.Serializable]
public class Instruction
{
    public InstructionID instruction;
    public RatType ratType;
    public int numberOfRats = 1;
    public int spawnIndex = -1;

    [Range(0.1f,4.0f)]
    public float waitDuration = 1.0f;
    
}
