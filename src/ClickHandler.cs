/*
 * Forwards a mouse click on this object's collider by sending message to target.
 */
using UnityEngine;

public class ClickHandler : MonoBehaviour {

    public GameObject target;
    public string message;

    void OnMouseDown()
    {

        if (target){
            target.SendMessage(message);
        }
    }

}
