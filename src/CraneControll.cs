using UnityEngine;

/// <summary>
/// On each crane. Once GamePlay.crane_parked, the four crane sliders turn the crane's parts, and
/// the task is done when the crane enters the level prop's trigger.
/// </summary>
public class CraneControll : MonoBehaviour
{
    public GameObject craneCamera;
    public Transform craneBase, craneArm, craneLowerArm, craneBucket;
    private GamePlay gamePlay;

    void Start()
    {
        gamePlay = (GamePlay)FindObjectOfType(typeof(GamePlay));
    }
    void Update()
    {
        if (!gamePlay.crane_parked) { return; }
        craneBase.localRotation = Quaternion.Euler(0, gamePlay.craneBaseSlider.value, 0);
        craneArm.localRotation = Quaternion.Euler(gamePlay.craneArmSlider.value, 0, 0);
        craneLowerArm.localRotation = Quaternion.Euler(gamePlay.craneLowerArmSlider.value, 0, 0);
        craneBucket.localRotation = Quaternion.Euler(gamePlay.craneBucketSlider.value, 0, 0);
    }
    void OnTriggerEnter(Collider other)
    {
        if (!gamePlay.crane_parked || other.gameObject != gamePlay._Levelprop) { return; }
        gamePlay.Win = true;
        gamePlay.LeveComplete();
    }
}
