using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    public BaseCharacterController[] characters;

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only this character respawns; its friend is left as it is.
    /// </summary>
    public void Resurrect(BaseCharacterController character)
    {
        character.Respawn();
    }
}
