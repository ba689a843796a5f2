/*
 * Makes the camera follow a character, lerping along x and/or y whenever the character's screen
 * position leaves the middle third of the screen; depth stays at the z read in Start.
 */
using UnityEngine;

public class ScrollingLevelCamera : MonoBehaviour
{
    public bool scrollY;
    public bool scrollX = true;

    [Space]
    float characterOnScreen;
    public float z;
    public float farLeft;

    [Space]
    public CharacterUserInput character;

    private void Start()
    {
        z = transform.position.z;
    }

    void FixedUpdate()
    {
        if (scrollX)
        {
            UpdateX();
        }
        if (scrollY)
        {
            UpdateY();
        }
    }

    void UpdateX()
    {
        characterOnScreen = Camera.main.WorldToScreenPoint(character.transform.position).x;

        // Screen sizes are ints, so the bounds use integer division: at 1920 wide, 960 + 320 =
        // 1280 and 960 - 320 = 640.
        if (characterOnScreen > Screen.width / 2 + Screen.width / 6)
        {
            // Lerping by Time.deltaTime moves a small fraction of the remaining gap each physics
            // step, giving a soft follow.
            transform.position = Vector3.Lerp(transform.position, new Vector3(character.transform.position.x, transform.position.y, z), 1 * Time.deltaTime);
        }

        if (characterOnScreen < Screen.width / 2 - Screen.width / 6)
        {
            // Scrolling back stops once the camera's x is 0 or less.
            if(transform.position.x > 0)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(character.transform.position.x, transform.position.y, z), 1 * Time.deltaTime);
            }
        }
    }

    void UpdateY()
    {
        // The same rule on the vertical axis, using screen height and stopping downward scrolling
        // at y 0.
        characterOnScreen = Camera.main.WorldToScreenPoint(character.transform.position).y;

        if (characterOnScreen > Screen.height / 2 + Screen.height / 6)
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, character.transform.position.y, z), 1 * Time.deltaTime);
        }

        if (characterOnScreen < Screen.height / 2 - Screen.height / 6)
        {
            if (transform.position.y > 0)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, character.transform.position.y, z), 1 * Time.deltaTime);
            }
        }
    }
}
