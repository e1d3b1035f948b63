/*
 * Handles gestures on a card while the cursor is over it. A double left-click flips it, a double
 * right-click straightens it, Shift plus a held button turns it gradually, and Control plus a
 * click turns it 90 degrees. Flips play Animator states. Manual rotation disables the Animator so
 * it does not overwrite the transform, and releasing the mouse re-enables it. Update expires
 * pending single clicks after a short window. canInteract gates only the mouse-driven handlers,
 * not JustFlip or JustFlipBack.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Interact : MonoBehaviour
{
    private int clickCount;
    /// <summary>
    /// The flag is toggled before it is tested, so starting from true the first flip plays
    /// RotateToBack and the next plays RotateToFront.
    /// </summary>
    private bool isOnBack = true;
    private bool canInteract = true;
    private int rightClickCount;

    /// <summary>
    /// One timer is shared by the left- and right-click counters; while both are pending it drains
    /// twice per frame.
    /// </summary>
    private float amountToWaitUntilRefresh = .2f;
    private float amountToWaitUntilRefreshMax = .2f;

    private const string ROTATE_TO_FRONT = "RotateToFront";
    private const string ROTATE_TO_BACK = "RotateToBack";

    [SerializeField] private Animator animator;
    [SerializeField] private SortingGroup sortingGroup;

    /// <summary>
    /// Runs every frame the cursor is over the collider. Flip, Straighten and Rotate90 use
    /// GetMouseButtonDown, so each press counts once; RotateWhileHeld acts on every frame the
    /// button is held.
    /// </summary>
    void OnMouseOver()
    {
        Flip();
        Straighten();
        RotateWhileHeld();
        Rotate90();
    }

    void OnMouseUp()
    {
        animator.enabled = true;
    }

    public void Flip()
    {
        if (!canInteract)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A Ctrl-click also counts toward a double click, because Flip runs before Rotate90 in
            // the same frame.
            clickCount += 1;
            // The second press inside the window triggers the flip, and ResetCardStats clears the
            // count.
            if (clickCount == 2)
            {
                ResetCardStats();
                if (isOnBack)
                {
                    animator.Play(ROTATE_TO_FRONT);
                }
                else
                {
                    animator.Play(ROTATE_TO_BACK);
                }
            }
        }
    }

    public void JustFlip()
    {
        ResetCardStats();
        if (isOnBack)
        {
            animator.Play(ROTATE_TO_FRONT);
        }
        else
        {
            animator.Play(ROTATE_TO_BACK);
        }
    }

    public void JustFlipBack()
    {
        ResetCardStats();
        animator.Play(ROTATE_TO_FRONT);
    }

    public void Straighten()
    {
        if (!canInteract)
        {
            return;
        }

        if (Input.GetMouseButtonDown(1))
        {
            rightClickCount += 1;
            if (rightClickCount == 2)
            {
                SetUpright();
            }
        }
    }

    public void RotateWhileHeld()
    {
        if (!canInteract)
        {
            return;
        }

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift))
        {
            if (Input.GetMouseButton(0))
            {
                animator.enabled = false;
                // Slerping by Time.deltaTime toward a 30-degree step turns the card about 30
                // degrees per second around z; the left button turns it positively, the right
                // button negatively.
                transform.rotation = Quaternion.Slerp(transform.rotation, transform.rotation * Quaternion.Euler(0f, 0f, 30), Time.deltaTime);
                // Returning here keeps both directions from applying when both buttons are held.
                return;
            }
        }
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            if (Input.GetMouseButton(1))
            {
                animator.enabled = false;
                transform.rotation = Quaternion.Slerp(transform.rotation, transform.rotation * Quaternion.Euler(0f, 0f, -30), Time.deltaTime);
            }
        }
    }

    public void Rotate90()
    {
        if (!canInteract)
        {
            return;
        }

        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if (Input.GetMouseButtonDown(0))
            {
                animator.enabled = false;
                transform.rotation *= Quaternion.Euler(0f, 0f, 90);
                return;
            }
        }
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if (Input.GetMouseButtonDown(1))
            {
                animator.enabled = false;
                transform.rotation *= Quaternion.Euler(0f, 0f, -90);
            }
        }
    }

    void Update()
    {
        if (clickCount > 0)
        {
            amountToWaitUntilRefresh -= Time.deltaTime;
            // With the 0.2 second window, a second click more than about 0.2 s after the first
            // starts a new count instead of flipping.
            if (amountToWaitUntilRefresh < 0f)
            {
                clickCount = 0;
                amountToWaitUntilRefresh = amountToWaitUntilRefreshMax;
            }
        }

        if (rightClickCount > 0)
        {
            amountToWaitUntilRefresh -= Time.deltaTime;
            if (amountToWaitUntilRefresh < 0f)
            {
                rightClickCount = 0;
                amountToWaitUntilRefresh = amountToWaitUntilRefreshMax;
            }
        }
    }

    private void ResetCardStats()
    {
        clickCount = 0;
        isOnBack = !isOnBack;
    }

    public void DisableCanInteract()
    {
        canInteract = false;
    }

    public void EnableCanInteract()
    {
        canInteract = true;
    }

    private void SetUpright()
    {
        // After an even number of flips the flag is back at true, and the card gets the identity
        // rotation.
        if (isOnBack)
        {
            transform.rotation = Quaternion.identity;
        }
        else
        {
            transform.rotation = new Quaternion(0f, 180f, 0f, 0f);
        }
        rightClickCount = 0;
    }
}
