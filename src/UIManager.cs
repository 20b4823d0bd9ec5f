/*
 * Logs the screen size once at start and resizes the assigned canvas relative to it.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public Canvas canvas;

    void Start()
    {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        Debug.Log("Screen Width: " + screenWidth);
        Debug.Log("Screen Height: " + screenHeight);

        RectTransform rectTransform = canvas.GetComponent<RectTransform>();
        if (rectTransform != null)
        {
            // For a 1920 by 1080 screen this sets 960 by 324.
            rectTransform.sizeDelta = new Vector2(screenWidth * 0.5f, screenHeight * 0.3f);
        }
    }
}
