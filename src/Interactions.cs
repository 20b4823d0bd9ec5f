/*
 * Holds three public Transforms named for food, water and energy sources.
 */
using UnityEngine;

public class Interactions : MonoBehaviour
{
    public Transform foodSource;
    public Transform waterSource;
    public Transform energySource;
}
