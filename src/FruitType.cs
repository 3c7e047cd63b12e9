/*
 * Names four fruit kinds plus a Mixed value, serializable for Unity.
 */
using UnityEngine;

[System.Serializable]
public enum FruitType
{
    Apple,
    Pear,
    Peach,
    Plum,
    Mixed
}
