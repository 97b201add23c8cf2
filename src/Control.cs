using UnityEngine;

public class Control : MonoBehaviour {
	private Vector3 firstPos;
	private bool dragging=false;
	void Start () {
	}
	
	void Update () {

	}
    private void OnPress(bool pressed)
    {
        if (pressed)
        {
            // Stored relative to the screen centre, so the sign of x tells which half was touched.
            firstPos = UICamera.lastEventPosition - new Vector2(Screen.width / 2, Screen.height / 2);
        }
        else if (!dragging)
        {
            if (firstPos.x > 0)
            {
                GameControl.gamecontrol.ClickRight();
            }
            else
            {
                GameControl.gamecontrol.ClickLeft();
            }
        }
        else
        {
            // A release that ends a swipe fires no tap and clears the flag for the next press.
            dragging = false;
        }

    }

    private void OnDrag(Vector2 delta)
    {
        Vector3 pos = UICamera.lastEventPosition - new Vector2(Screen.width / 2, Screen.height / 2);
        Vector3 offset = pos - firstPos;

        // Only the first drag event past 100 pixels fires the action; dragging stays set until the
        // release, so the rest of the swipe does nothing.
        if (!dragging && offset.x >= 100)
        {
            dragging = true;
            GameControl.gamecontrol.DragRight();
        }
        else if (!dragging && offset.x <= -100)
        {
            dragging = true;
            GameControl.gamecontrol.DragLeft();
        }
    }
}
