/*
 * Empty class with no fields or methods, holding no data.
 */
using UnityEngine;

public class GoldDiamond
{
}
