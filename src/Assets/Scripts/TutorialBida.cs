/*
 * Shows a step guide on start when IsStartTut is set and TutorialStatus is 0, keeping the current
 * step in the TutorialStep pref.
 */
using UnityEngine;

public class TutorialBida : MonoBehaviour
{
    public static bool IsStartTut;
    public UILabel lbGuide;

    void Start()
    {
        if (IsStartTut && PlayerPrefs.GetInt("TutorialStatus") == 0)
            NextStepAndShow(GetStepTutorial());
        else
            lbGuide.gameObject.SetActive(false);
    }

    public static int GetStepTutorial()
    {
        return PlayerPrefs.GetInt("TutorialStep");
    }

    // the guide moves past step; the next screen shows the new one
    public void NextStep(int step)
    {
        PlayerPrefs.SetInt("TutorialStep", step + 1);
        lbGuide.gameObject.SetActive(false);
    }

    public void NextStepAndShow(int step)
    {
        // Saves step as given and shows it, unlike NextStep, which saves step + 1 and hides the
        // guide; for example, NextStep(2) stores 3.
        PlayerPrefs.SetInt("TutorialStep", step);
        lbGuide.text = "Step " + step;
        lbGuide.gameObject.SetActive(true);
    }
}
