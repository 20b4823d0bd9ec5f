using UnityEngine;

/// <summary>
/// Camera control combining left-button drag, scroll-wheel zoom and screen-edge panning, each step
/// re-clamped so the view never shows past cameraBounds.
/// </summary>
public class CameraController : MonoBehaviour
{
    public BoxCollider2D cameraBounds; // Reference to the BoxCollider2D
    public float scrollSpeed = 5f;     // Speed of zoom change with the mouse wheel
    public float moveSpeed = 0.5f;     // Speed of camera movement when near the screen edge
    public float minZoom = 2f;         // Minimum zoom level
    public float maxZoom = 10f;        // Maximum zoom level

    private Camera cam;                // Reference to the camera component
    private Vector3 dragOrigin;        // Position where dragging starts

    void Start()
    {
        cam = Camera.main; // Get the main camera
    }

    void Update()
    {
        // Order matters: drag and zoom move the camera first, then edge panning adds its own
        // offset and clamps again in the same frame.
        HandleMouseDrag();
        HandleScrollZoom();
        HandleEdgePan();
    }

    private void HandleMouseDrag()
    {
        if (Input.GetMouseButtonDown(0)) // Left mouse button pressed
        {
            // Save the starting position of the drag in world space
            dragOrigin = cam.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetMouseButton(0)) // Left mouse button held
        {
            // Calculate the difference in world space between the drag start and current mouse position
            Vector3 difference = dragOrigin - cam.ScreenToWorldPoint(Input.mousePosition);
            // Moving by origin minus current keeps the grabbed world point under the cursor, so
            // the view follows the mouse like a dragged sheet.
            cam.transform.position += difference;
            ClampCameraPosition(); // Ensure the camera doesn't move out of bounds
        }
    }

    private void HandleScrollZoom()
    {
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0f) // If there is any scrolling
        {
            // Positive scroll shrinks orthographicSize, which zooms in; a smaller size shows less
            // of the world.
            cam.orthographicSize -= scroll * scrollSpeed; // Adjust the camera's zoom level
            cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, minZoom, maxZoom); // Clamp zoom level
            // Zooming out widens the view, so a position that fit before can now show past the
            // bounds.
            ClampCameraPosition(); // Ensure the camera stays within bounds after zooming
        }
    }

    private void HandleEdgePan()
    {
        // Edge panning moves this object's transform while drag and zoom move Camera.main, so both
        // must be the same object.
        Vector3 pos = transform.position;

        // A 10-pixel band at each edge triggers panning; moveSpeed is added per frame, so pan
        // speed depends on frame rate.
        if (Input.mousePosition.x >= Screen.width - 10) // Mouse at right edge
        {
            pos.x += moveSpeed;
        }
        if (Input.mousePosition.x <= 10) // Mouse at left edge
        {
            pos.x -= moveSpeed;
        }
        if (Input.mousePosition.y >= Screen.height - 10) // Mouse at top edge
        {
            pos.y += moveSpeed;
        }
        if (Input.mousePosition.y <= 10) // Mouse at bottom edge
        {
            pos.y -= moveSpeed;
        }

        transform.position = pos;
        ClampCameraPosition(); // Ensure the camera stays within bounds after panning
    }

    private void ClampCameraPosition()
    {
        if (cameraBounds != null) // If camera bounds are assigned
        {
            // Calculate the orthographic camera's full height and width
            float camHeight = cam.orthographicSize * 2;
            // Width follows from height and aspect: size 5 at 16:9 gives height 10 and width about
            // 17.8.
            float camWidth = camHeight * cam.aspect;

            // Calculate the bounds' limits in world space
            var bounds = cameraBounds.bounds;
            // The limits are inset by half the view so the view's edges, not its centre, stay
            // inside the box. If the view is wider or taller than the box, the lower limit exceeds
            // the upper, so it is held at the upper and the camera stays put there.
            float minX = bounds.min.x + (camWidth / 2);
            float maxX = bounds.max.x - (camWidth / 2);
            float minY = bounds.min.y + (camHeight / 2);
            float maxY = bounds.max.y - (camHeight / 2);

            // Clamp the camera position within these limits
            Vector3 clampedPos = transform.position;
            clampedPos.x = Mathf.Clamp(clampedPos.x, Mathf.Min(minX, maxX), maxX);
            clampedPos.y = Mathf.Clamp(clampedPos.y, Mathf.Min(minY, maxY), maxY);

            transform.position = clampedPos;
        }
    }
}
