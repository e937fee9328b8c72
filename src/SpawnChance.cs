/*
 * Picks objects by integer weight. A lookup table repeats each object's index as many times as its
 * weight, and a uniform random slot in it gives the pick. Example: weights 2 and 1 give the table
 * [0,0,1], so the first object comes up two thirds of the time.
 */
using UnityEngine;

public class SpawnChance
{
    private int[] _spawnChances;
    private SpawnChanceGameobject[] _objects;
    private int _randomLast = 0;

    public SpawnChance(SpawnChanceGameobject[] objects)
    {
        InitSpawnChances(objects);
    }

    void InitSpawnChances(SpawnChanceGameobject[] objects)
    {
        _objects = objects;
        int count = 0;
        for (int i = 0; i < objects.Length; i++)
        {
            count += objects[i].spawnChance;
        }
        // A weight of zero leaves an object out of the table, so random picks never return it.
        _spawnChances = new int[count];
        int index = 0;
        for (int i = 0; i < objects.Length; i++)
        {
            for (int c = 0; c < objects[i].spawnChance; c++)
            {
                _spawnChances[index++] = i;
            }
        }
    }

    public SpawnChanceGameobject GetPrefabRandom()
    {
        return _objects[GetItemId()];
    }

    public SpawnChanceGameobject GetPrefabNext()
    {
        return _objects[GetItemIdNext()];
    }


    public int GetItemId()
    {
        _randomLast = _spawnChances[Random.Range(0, _spawnChances.Length)];
        return _randomLast;
    }

    public int GetItemIdNext()
    {
        // Moves _randomLast on by one and wraps it to 0 once it passes the last object index.
        _randomLast++;
        if (_randomLast >= _objects.Length)
        {
            _randomLast = 0;
        }
        else if (_randomLast < 0)
        {
            _randomLast = _objects.Length - 1;
        }
        return _randomLast;
    }

    public void Dispose()
    {
        _objects = null;
        _spawnChances = null;
    }
}
