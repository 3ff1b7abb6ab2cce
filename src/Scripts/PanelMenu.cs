using UnityEngine;

public class PanelMenu : MonoBehaviour
{
    public GameObject talaPanel;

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
    /// Call this Ta La Panel
    /// </summary>
    void callTala()
    {
        print("Ta la panel");
        talaPanel.SetActive(true);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Call this Mini game
    /// </summary>
    void callMinigame()
    {
        print("Minigame");
    }

    /// <summary>
    /// Call this Mang xa hoi
    /// </summary>
    void callMXH()
    {
        print("Mang xa hoi");
    }

    /// <summary>
    /// Call this Giai dau
    /// </summary>
    void callGiaiDau()
    {
        print("Giai dau");
    }
}
