/*
 * Loads the scene at once through SceneManager.LoadScene; no fade runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoFade : MonoBehaviour
{
    public static void LoadLevel(string scene, float fadeOutTime, float fadeInTime, Color color)
    {
        SceneManager.LoadScene(scene);
    }
}
