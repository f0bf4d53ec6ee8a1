/*
 * Desktop mouse input for BallMoverNew. A left press sends OnClick to everything under the cursor,
 * may activate an ability, and starts a ball mover. While the button is held, the mover follows a
 * point 5 units in front of the main camera, and releasing the button ends the move.
 */
using UnityEngine;

public class NewMouseMover : MonoBehaviour {

	private BallMoverNew ballMover;
    private Vector3 startPosition;

    private void Update()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor &&
            Application.platform != RuntimePlatform.OSXEditor &&
            Application.platform != RuntimePlatform.WindowsPlayer &&
            Application.platform != RuntimePlatform.OSXPlayer &&
            Application.platform != RuntimePlatform.OSXWebPlayer &&
            Application.platform != RuntimePlatform.WindowsWebPlayer)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            this.startPosition = Input.mousePosition;

            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);

            foreach (RaycastHit hit in hits)
            {
                GameObject gameObject = hit.collider.gameObject;
                gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);

                AbilityActivation abilityActivation = hit.collider.GetComponent<AbilityActivation>();
                if (abilityActivation != null &&
                    abilityActivation.ActivateAbility(false))
                {
                    // A successful ability activation stops processing the remaining hits, so no
                    // ball is picked up through it.
                    break;
                }

                BallMoverNew ballMover = hit.collider.GetComponent<BallMoverNew>();
                if (ballMover != null)
                {
                    Vector3 movePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5f));
                    ballMover.StartMove(movePos);
                    // If several movers are hit, the last one is kept, though StartMove was called
                    // on each.
                    this.ballMover = ballMover;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0) && this.ballMover != null)
        {
            const float CancelDistance = 5;

            // Measured in screen pixels from the press point: moving more than 5 pixels sets
            // cancel to true.
            bool cancel = (Input.mousePosition - this.startPosition).magnitude > CancelDistance;

            this.ballMover.DoEnd(cancel);
            this.ballMover = null;
        }

        if (this.ballMover)
        {
            Vector3 moveTemp = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5f));
            // Also runs on the press frame, right after StartMove.
            this.ballMover.DoMove(moveTemp);
        }
    }
}
