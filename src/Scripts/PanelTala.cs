using UnityEngine;

public class PanelTala : MonoBehaviour
{

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        
    }

    /// <summary>
    /// Call this Tap su
    /// </summary>
    void callTapSu()
    {
        print("Tap su");
    }

    /// <summary>
    /// Call this Cao thu
    /// </summary>
    void callCaoThu()
    {
        print("Cao thu");
    }

    /// <summary>
    /// Call this Dai gia
    /// </summary>
    void callDaiGia()
    {
        print("Dai gia");
    }

    /// <summary>
    /// Call this Vip
    /// </summary>
    void callVip()
    {
        print("Vip");
    }
}
