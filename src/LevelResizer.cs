/*
 * When the screen is not 4:3, sets the main camera's orthographic size to 340. It then shifts
 * root-level objects, plus boundaries, corners and the pause button, along z in proportion to
 * their z position.
 */
using UnityEngine;

public class LevelResizer : MonoBehaviour
{
    public static void ShrinkDown()
    {
        const float GoalAspectRatio = 4.0f / 3.0f;
        float screenAspectRatio =  (float)Screen.width/Screen.height;

        // The 0.001 tolerance treats near-4:3 screens as 4:3 and leaves the level untouched.
        bool different = Mathf.Abs(GoalAspectRatio - screenAspectRatio) > 0.001f;

        if (!different)
        {
            return;
        }

        Object[] objs = GameObject.FindObjectsOfType(typeof(GameObject));

        Camera.mainCamera.orthographicSize = 340;

        foreach (GameObject tempObj in objs)
        {
            bool wallObject = ((tempObj.name == "BoundaryTop") ||
                (tempObj.name == "BoundaryBottom"));

            bool cornerObject = tempObj.tag == "Corner";

            bool pauseButton = tempObj.tag == "PauseButton";

            if (tempObj.name == "mainFieldPrefab")
            {
                continue;
            }

            if (tempObj.transform.parent != null &&
                !cornerObject &&
                !wallObject &&
                !pauseButton)
            {
                continue;
            }

            float z = tempObj.transform.position.z;

            int maxLevel = 384;
            float distRatio = z / maxLevel;
            // Example: z 384 moves 44 toward lower z, z -192 moves 22 the other way, and z 0 stays
            // put.
            float distMove = distRatio * 44f;

            LevelResizerCustom resizerCustom = tempObj.GetComponent<LevelResizerCustom>();
            if (resizerCustom != null)
            {
                // resizeDelta.z reduces the move for this object.
                distMove -= resizerCustom.resizeDelta.z;
            }

            tempObj.transform.position = new Vector3
            (
                tempObj.transform.position.x,
                tempObj.transform.position.y,
                tempObj.transform.position.z - distMove
            );
        }
    }
}
