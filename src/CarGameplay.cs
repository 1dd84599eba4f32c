using UnityEngine;

/// <summary>
/// On each vehicle. Once Initializ enables it, a collision damages the vehicle by its impact speed.
/// </summary>
public class CarGameplay : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (!enabled) { return; }
        GamePlay gamePlay = (GamePlay)FindObjectOfType(typeof(GamePlay));
        gamePlay.StartCoroutine(gamePlay.collisioneffect(collision.relativeVelocity.magnitude));
    }
}
