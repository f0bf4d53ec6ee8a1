/*
 * On desktop players, editors and web players, turns a left mouse press into an OnClick message
 * for every collider under the cursor.
 */
using UnityEngine;

public class MouseClicker : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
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
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits;
            // RaycastAll returns every hit along the ray, so overlapping objects all receive
            // OnClick; objects without a handler are skipped silently.
            hits = Physics.RaycastAll(ray, Mathf.Infinity);
            foreach (RaycastHit oneHit in hits)
            {
                oneHit.collider.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            }
        }
	}
}
