using UnityEngine;

/// <summary>
/// The game's sound switch, on GamePlay's object. GamePlay turns the sound on when a level starts,
/// and Pause and Resume both toggle it.
/// </summary>
public class soundControll : MonoBehaviour
{
    public void sound_()
    {
        AudioListener.pause = false;
    }

    public void muteSound()
    {
        AudioListener.pause = !AudioListener.pause;
    }
}
