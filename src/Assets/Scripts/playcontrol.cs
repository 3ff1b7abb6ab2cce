/*
 * Holds only a static flag that any code can set and read.
 */
using UnityEngine;

public class playcontrol : MonoBehaviour
{
    public static bool isupdatemoneyme;
}
