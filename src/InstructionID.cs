/// <summary>
/// Kind of a wave instruction in RatWaveData; no instruction is read yet.
/// </summary>
public enum InstructionID
{
}
