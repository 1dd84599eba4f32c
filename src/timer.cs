using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level countdown, on the HUD's time text, so it runs only while the HUD shows. GamePlay sets
/// timeLeft when the level loads, and is asked to offer more time when it runs out.
/// </summary>
public class timer : MonoBehaviour
{
    public static int currentLevel;
    public static float timeLeft;
    private Text time_txt;
    private GamePlay gamePlay;

    void Start()
    {
        time_txt = GetComponent<Text>();
        gamePlay = (GamePlay)FindObjectOfType(typeof(GamePlay));
    }
    void Update()
    {
        if (!GamePlay.GameStart || timeLeft <= 0) { return; }
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            timeLeft = 0;
            gamePlay.getMoreTimePanel();
        }
        time_txt.text = (int)timeLeft + "";
    }
}
