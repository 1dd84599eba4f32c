using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the task text: types its message again from empty, one letter at a time.
/// </summary>
public class autotype : MonoBehaviour
{
    public float letterPause = 0.05f;
    private string message;

    public void Start_text()
    {
        Text task = GetComponent<Text>();
        if (message == null) { message = task.text; }
        task.text = "";
        StartCoroutine(typeText(task));
    }
    IEnumerator typeText(Text task)
    {
        foreach (char letter in message)
        {
            task.text += letter;
            yield return new WaitForSeconds(letterPause);
        }
    }
}
