/*
 * A level tile in the modern level list. Init stores the level number and lock state and sets the
 * label and sprite. A click on an unlocked tile opens the game page, then sets the current level
 * and builds its map.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ModernLevelItem : MonoBehaviour, IPointerClickHandler {
    public ModernInfor LevelInfor;

    public void OnPointerClick(PointerEventData eventData) {
        // Locked tiles (IsOpen 0) ignore clicks.
        if (LevelInfor.IsOpen == 0)
            return;
        // The level is set up only if the game page actually opens.
        if (PageManager.Instance.ShowPage("GamePage", true)) {
            Singleton<GameController>.Instance.SelectStateModern.SetActive(false);
            // CurLevel must be set before CreateModernMap so the map for this tile is built.
            Singleton<GameController>.Instance.CurLevel = LevelInfor.Level;
            Singleton<GameController>.Instance.CreateModernMap();
        }
    }
    public void Init(int level, bool isUnlock) {        
        LevelInfor.IsOpen = isUnlock ? 1 : 0;
        LevelInfor.Level = level;
        // For level 3, the object is named "Level 3".
        name = string.Format("Level {0}", level);
        if (isUnlock) {
            // The first child is the number label, shown only on unlocked tiles.
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).GetComponent<Text>().text = level.ToString();
            GetComponent<Image>().sprite = Singleton<GameData>.Instance.UnLockLevelImg;
        } else {
            transform.GetChild(0).gameObject.SetActive(false);
            GetComponent<Image>().sprite = Singleton<GameData>.Instance.LockLevelImg;
        }
        GetComponent<Image>().sprite = isUnlock ? Singleton<GameData>.Instance.UnLockLevelImg : Singleton<GameData>.Instance.LockLevelImg;
    }
}
