using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the date of the last backup kept on the server.
/// </summary>
public class RestoreBoard : MonoBehaviour
{
    public Text dateTxt;

    public void Init(string date)
    {
        gameObject.SetActive(true);
        dateTxt.text = date;
    }
}
