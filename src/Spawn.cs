using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The spawner prefab that LevelStats instantiates: drops the level's fruit, or its branches. The
/// prefab lists are per scene type, as LevelStats' lists are: 0 is Forest, 1 is Factory.
/// </summary>
public class Spawn : MonoBehaviour
{
    /// <summary>
    /// Apple, Pear, Peach and Plum, in FruitType order.
    /// </summary>
    public List<GameObject> ForestFruits;
    public List<GameObject> FactoryFruits;
    public List<GameObject> Branches;

    public void StartDrop(int limit, float delay, FruitType type, float speed, int sceneType, Vector3 leftCorner, float fallTop, float houseX)
    {
        List<GameObject> fruits = sceneType == 0 ? ForestFruits : FactoryFruits;
        StartCoroutine(Drop(limit, delay, type, speed, fruits, leftCorner, fallTop, houseX));
    }

    IEnumerator Drop(int limit, float delay, FruitType type, float speed, List<GameObject> fruits, Vector3 leftCorner, float fallTop, float houseX)
    {
        for (int i = 0; i < limit && !GameManager.Instance.TimeUP; i++)
        {
            // A mixed level picks any of the kinds listed before Mixed.
            int index = type == FruitType.Mixed ? Random.Range(0, (int)FruitType.Mixed) : (int)type;
            GameObject temp = Instantiate(fruits[index], new Vector3(Random.Range(leftCorner.x, houseX), fallTop), Quaternion.identity);
            Fruit fruit = temp.GetComponent<Fruit>();
            fruit.Speed = speed;
            fruit.TypeOfFruit = (FruitType)index;
            // The net's line.
            fruit.Fall = leftCorner.y;
            yield return new WaitForSeconds(delay);
        }
    }

    public void StartBranchDrop(float delay, float speed, int sceneType, float leftCornerX, float houseX)
    {
        StartCoroutine(BranchDrop(delay, speed, Branches[sceneType], leftCornerX, houseX));
    }

    IEnumerator BranchDrop(float delay, float speed, GameObject branch, float leftCornerX, float houseX)
    {
        yield return new WaitForSeconds(delay);
        while (!GameManager.Instance.BranchStop && !GameManager.Instance.TimeUP)
        {
            GameObject temp = Instantiate(branch, new Vector3(Random.Range(leftCornerX, houseX), transform.position.y), Quaternion.identity);
            temp.GetComponent<Branch>().Speed = speed;
            yield return new WaitForSeconds(delay);
        }
    }
}
