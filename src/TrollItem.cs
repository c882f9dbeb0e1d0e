/*
 * Sets up one level button: unlock flag and level number, the object name (e.g. "Level 3"), and a
 * locked or unlocked image.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrollItem : MonoBehaviour
{
    public ModernInfor LevelInfor;

    public void Init(int level,bool isUnlock)
    {
        // Stored as 1 for unlocked and 0 for locked.
        LevelInfor.IsOpen = (isUnlock) ? 1 : 0;
        LevelInfor.Level = level;
        name=  string.Format("Level {0}",level);
        if (isUnlock)
        {
            GetComponent<Image>().sprite = Singleton<GameData>.Instance.UnLockLevelTrollImg;
        }
        else
        {
            GetComponent<Image>().sprite = Singleton<GameData>.Instance.LockLevelTrollImg;
        }
        GetComponent<Image>().sprite = isUnlock ? Singleton<GameData>.Instance.UnLockLevelTrollImg : Singleton<GameData>.Instance.LockLevelTrollImg;
    }

}
