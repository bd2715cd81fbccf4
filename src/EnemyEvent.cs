/*
 * Forwards a Jump call to the clr object through SendMessage, which invokes Jump on that object's
 * components, such as Enemy.Jump.
 */
using UnityEngine;

public class EnemyEvent : MonoBehaviour
{
    public GameObject clr;

    public void Jump()
    {
        clr.SendMessage("Jump");
    }
}
