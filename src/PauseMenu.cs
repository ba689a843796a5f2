/*
 * Pausing sets the time scale to 0; unpausing restores 1 and hides the menu's object, and
 * GetPaused reports which.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    bool paused;

    public void Pause()
    {
        paused = true;
        Time.timeScale = 0;
    }

    public void UnPause()
    {
        paused = false;
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

    public bool GetPaused()
    {
        return paused;
    }
}
