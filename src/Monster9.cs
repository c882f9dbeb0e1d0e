/*
 * Monster9 declares no members of its own, so all of its behaviour comes from MonsterBase.
 */
using UnityEngine;

public class Monster9 : MonsterBase {

}
