/*
 * Reads the player's axes and buttons each frame and sends movement to the BaseCharacterController
 * on the same object. The Call, CompanionJump and Pause buttons act on the AI input, on the
 * companion found by the name "Companion", and on the pause menu, and a message box shows the last
 * command for about a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterUserInput : MonoBehaviour
{
    BaseCharacterController baseCharacter;
    public AICharacterInput aiCharacter;
    public PauseMenu pauseMenu;

    BaseCharacterController aiController;

    public Text textBox;

    float horizontal;
    float vertical;

    bool showText;
    float textCounter;
    string message;

    void Awake()
    {
        baseCharacter = GetComponent<BaseCharacterController>();
        aiController = GameObject.Find("Companion").GetComponent<BaseCharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        horizontal = Input.GetAxis("Horizontal");
        vertical = Input.GetAxis("Vertical");

        if (Input.GetButtonDown("Call"))
        {
            baseCharacter.playerAnimator.SetTrigger("Wave");
            // The bool returned by ToggleCall picks which word is shown.
            if (aiCharacter.ToggleCall())
            {
                ShowText("Follow");
            }
            else
            {
                ShowText("Wait");
            }
        }

        // Because of the enum order, < DEAD accepts IDLE, the moving states and INAIR. Jump is set
        // directly, so the companion's canJump is never checked.
        if (Input.GetButtonDown("CompanionJump") && aiController.state < BaseCharacterController.STATE.DEAD)
        {
            aiController.Jump = true;
            aiController.state = BaseCharacterController.STATE.INAIR;
            baseCharacter.playerAnimator.SetTrigger("CompanionJump");
            ShowText("Jump");
        }

        if (Input.GetButtonDown("Pause"))
        {
            if (!pauseMenu.GetPaused())
            {
                // The menu object is activated before Pause is called on it.
                pauseMenu.gameObject.SetActive(true);
                pauseMenu.Pause();
            }
            else
            {
                pauseMenu.UnPause();
            }
        }

        // Move is called every frame, even with zero input, which is what returns the character to
        // IDLE.
        baseCharacter.Move(horizontal, vertical);

        if (showText)
        {
            textBox.transform.parent.gameObject.SetActive(true);
            textBox.text = message;
            textCounter -= Time.deltaTime;

            // ShowText sets textCounter to 1, so the panel stays up until a second's worth of
            // frames has passed.
            if(textCounter < 0)
            {
                showText = false;
            }
        }
        else
        {
            textBox.transform.parent.gameObject.SetActive(false);
        }
    }

    void ShowText(string message)
    {
        textCounter = 1;
        showText = true;
        this.message = message;
    }
}
