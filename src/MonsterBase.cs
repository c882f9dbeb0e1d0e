/*
 * Adds no members to Monster and only gives it a concrete component type.
 */
using UnityEngine;

public class MonsterBase : Monster {

}
