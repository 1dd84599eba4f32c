using UnityEngine;

/// <summary>
/// On the parking target. When the player's vehicle enters it, the target hides and GamePlay
/// counts the park.
/// </summary>
public class ParkingTrigger : MonoBehaviour
{
    public static GameObject PlayerCar;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != PlayerCar) { return; }
        gameObject.SetActive(false);
        ((GamePlay)FindObjectOfType(typeof(GamePlay))).enemyDown();
    }
}
