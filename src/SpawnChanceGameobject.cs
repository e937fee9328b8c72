/*
 * Gives a prefab an integer weight that SpawnChance reads for weighted random picks.
 */
using UnityEngine;

public class SpawnChanceGameobject : MonoBehaviour
{
    [SerializeField]
    private int _spawnChance;
    public int spawnChance { get { return _spawnChance; } }
}
