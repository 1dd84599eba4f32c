// Stand-ins for Unity's Standard Assets car scripts, which GamePlay.Initializ looks up by name and
// enables. They do nothing: there is no physics to drive.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour { }
    public class CarAudio : MonoBehaviour { }
    public class CarUserControl : MonoBehaviour { }
}
