using UnityEngine;
/// <summary>
/// Serialized by JsonUtility through its public field names, which become the keys of the JSON save
/// file.
/// </summary>
[System.Serializable]
public class Save
{
   public int  Chapter;
    public int Stage=1;
    public bool isAi = true;
}
