/*
 * Saves a screenshot each time P is pressed, numbering files from TestScreenCapture0.png upward
 * within one run.
 */
using UnityEngine;

public class ScreenCaptureTool : MonoBehaviour
{
    int index = 0;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            Debug.Log("Print");
            ScreenCapture.CaptureScreenshot("TestScreenCapture" + index++ + ".png");
        }
    }
}
