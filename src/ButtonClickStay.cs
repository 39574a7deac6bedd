/*
 * Turns a held button into repeated clicks. Pointer down starts a coroutine that calls clickAction
 * at once and then every interval seconds, and pointer up stops it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class ButtonClickStay : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    bool click;
    Button btn;
    Coroutine routine;
    public System.Action clickAction;

    public float interval = 1.0f;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (btn.interactable)
        {
            click = true;
            // Stopping any earlier routine keeps a single repeat loop per press.
            if (routine != null)
            {
                StopCoroutine(routine);
            }
            routine = StartCoroutine(RepeatClick());            
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        click = false;
        if (routine != null)
        {
            StopCoroutine(routine);
            routine = null;
        }
    }

    void Start()
    {
        btn = GetComponent<Button>();    
    }
    
    IEnumerator RepeatClick()
    {
        // The loop also ends if the button stops being interactable during the hold.
        while (click && btn.interactable)
        {
            if (clickAction != null)
            {
                clickAction();
            }

            yield return new WaitForSeconds(interval);
        }
    }
}
