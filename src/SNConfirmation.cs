/*
 * Confirmation dialog behaviour. The message property mirrors its text into the child UILabel
 * named messageLabel. The OK and cancel handlers raise their events and then destroy the dialog's
 * GameObject.
 */
using UnityEngine;

public class SNConfirmation : MonoBehaviour {

    public delegate void CancelPressEventHandler();
    public event CancelPressEventHandler CANCEL_PRESS_EVENT;

    public delegate void OKPressEventHandler(string i_message);
    public event OKPressEventHandler OK_PRESS_EVENT;

    public string _message = "message here";
    public string message
    {
        get
        {
            return _message;
        }

        set
        {
            // Writing the public field directly skips the label update; only this setter keeps the
            // field and the label in step.
            this.transform.Find("messageLabel").GetComponent<UILabel>().text = _message = value;
        }
    }

    void okPressHandler()
    {
        if (OK_PRESS_EVENT != null)
            OK_PRESS_EVENT(this.message);
        GameObject.Destroy(this.gameObject);
    }

    void cancelPressHandler()
    {
        if (CANCEL_PRESS_EVENT != null) 
            CANCEL_PRESS_EVENT();
        GameObject.Destroy(this.gameObject);
    }
}
