/*
 * Forwards animation-event calls from a child object to its parent by SendMessage, for example
 * SetState reaching ChangeAnimation.
 */
using UnityEngine;

public class ZGMonsterAnimation : MonoBehaviour
{
    Transform _thisTRS;

    public void Awake()
    {
        _thisTRS = transform;
    }

    public void SetState(int state)
    {
        _thisTRS.parent.SendMessage("ChangeAnimation", state);
    }

    public void PlaySound(int state)
    {
        _thisTRS.parent.SendMessage("PlaySound", state);
    }
}
