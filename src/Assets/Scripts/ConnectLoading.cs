/*
 * Empty MonoBehaviour; adding it gives an object a ConnectLoading component with no behaviour of
 * its own.
 */
using UnityEngine;

public class ConnectLoading : MonoBehaviour
{
}
