/*
 * Swaps a UI Image's colour to hoverColor while the pointer is over it, and restores the colour
 * captured in Awake when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HoverEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Image image;
    private Color originalColor;
    public Color hoverColor;

    private void Awake()
    {
        image = GetComponent<Image>();
        if (image != null)
        {
            // Captured once, so any colour set on the image after Awake is overwritten by the next
            // pointer exit.
            originalColor = image.color;
        }
        else
        {
            Debug.LogError("Image component not found on this GameObject.");
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (image != null)
        {
            image.color = hoverColor;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (image != null)
        {
            image.color = originalColor;
        }
    }
}
