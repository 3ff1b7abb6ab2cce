// Stand-in for NGUI's layout pieces (UIScrollView, UITable, UIGrid, UICenterOnChild); nothing is laid out on screen.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
}

public class UITable : MonoBehaviour
{
    public int columns;

    public void Reposition() { }

    // the active children, in order
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
            if (transform.GetChild(i).gameObject.activeSelf) list.Add(transform.GetChild(i));
        return list;
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
    public OnCenterCallback onCenter;

    public void CenterOn(Transform target)
    {
        if (onCenter != null) onCenter(target.gameObject);
    }
}
