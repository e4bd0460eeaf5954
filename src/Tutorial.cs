/*
 * Pauses scaled time while panels are shown one at a time, saving the game state and time scale
 * from enabling. After the last panel, it either restores both and hides itself, or, if opened in
 * the Tutorial state, leaves that to ExitTutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Tutorial : MonoBehaviour
{
    public GameObject[] panels;
    public List<string> typesWhiteList;

    GameLogic.GameManager.GameState stateOnEnabling;
    float timeScaleOnEnabling;
    int currentPanel;

    void OnEnable()
    {
        stateOnEnabling = GameLogic.GameManager.Instance.state;
        timeScaleOnEnabling = Time.timeScale;
        // The saved time scale is restored only on the non-tutorial exit path.
        Time.timeScale = 0;
        currentPanel = 0;
        UpdatePanels();
    }

    void UpdatePanels()
    {
        foreach (var p in panels)
        {
            p.SetActive(false);
        }
        panels[currentPanel].SetActive(true);
    }

    public void NextPanel()
    {
        currentPanel++;
        if (currentPanel >= panels.Length)
        {
            currentPanel = 0;
            if (stateOnEnabling != GameLogic.GameManager.GameState.Tutorial)
            {
                Time.timeScale = timeScaleOnEnabling;
                gameObject.SetActive(false);
                GameLogic.GameManager.Instance.SetGameState(stateOnEnabling, false);
            }
            else
            {
                GameLogic.GameManager.Instance.ExitTutorial();
            }
        }
        UpdatePanels();
    }
}
