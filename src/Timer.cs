/*
 * Counts elapsed game time until Win is called. The first Win freezes that time into winTime and
 * shows the victory screen; later calls do nothing.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    float currentTime;
    public float winTime;

    bool Won;

    public GameObject victoryScreen;

    private void Start()
    {
        Won = false;
        currentTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Won)
        {
            currentTime += Time.deltaTime;
        }
    }

    public void Win()
    {
        if (!Won)
        {
            winTime = currentTime;
            Won = true;
            victoryScreen.SetActive(true);
        }
    }

    public bool GetWin()
    {
        return Won;
    }
}
