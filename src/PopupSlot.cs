using UnityEngine;

/// <summary>
/// Offers an extra stamina slot (StaminaBoard.MoreSlot).
/// </summary>
public class PopupSlot : MonoBehaviour
{
    public void OnActive()
    {
        gameObject.SetActive(true);
    }
}
