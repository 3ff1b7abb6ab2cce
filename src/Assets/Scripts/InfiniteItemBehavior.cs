/*
 * Tags a list row with its data index and user id.
 */
using UnityEngine;

public class InfiniteItemBehavior : MonoBehaviour
{
    public int itemDataIndex;
    public int userId;
}
