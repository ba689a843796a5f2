/*
 * Each frame, calls Move with 1 or -1 toward the friend's x while following and more than
 * followDistance away, and with 0 otherwise; ToggleCall flips following, which starts false, and
 * returns the new value.
 */
using UnityEngine;

public class AICharacterInput : MonoBehaviour
{
    BaseCharacterController baseCharacter;

    public float followDistance = 1.5f;

    bool following;

    void Awake()
    {
        baseCharacter = GetComponent<BaseCharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        float horizontal = 0;

        if (following)
        {
            float distance = baseCharacter.friend.transform.position.x - transform.position.x;

            if (Mathf.Abs(distance) > followDistance)
            {
                horizontal = Mathf.Sign(distance);
            }
        }

        baseCharacter.Move(horizontal, 0);
    }

    public bool ToggleCall()
    {
        following = !following;
        return following;
    }
}
