/*
 * Holds a public sprite array, skinies, for other components to read.
 */
using UnityEngine;

public class SkinnyCache : MonoBehaviour
{
    public Sprite[] skinies;
}
