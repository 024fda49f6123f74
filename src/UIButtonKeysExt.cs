/*
 * Extends NGUI key navigation so that arrow keys and Tab move UICamera.selectedObject between
 * linked buttons. Awake keeps the component only when AndroidPlugin.Core reports GoogleTV or
 * Lexibox. Start and OnEnable set the initial hover state. OnKey picks the next selection, falling
 * back to backup links when a target is inactive. It can also rewire the target's reverse link so
 * that the opposite key returns here. The static isPressed flag, written by OnPress, is shared by
 * every instance and blocks key navigation while any button is held. Scroll-view instances use Up
 * and Down to move a UIDraggablePanel in 140-unit steps instead of changing the selection.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Keys")]
[RequireComponent(typeof(Collider))]
public class UIButtonKeysExt : UIButtonKeys
{
    /// <summary>
    /// When true and selectOnClick is set, a click moves the selection to selectOnClick.
    /// </summary>
    public bool isMenu = false;
    /// <summary>
    /// When true, arriving at this button from a neighbour overwrites this button's
    /// opposite-direction link with that neighbour, so the reverse key goes back.
    /// </summary>
    public bool backToLast = false;
    public UIButtonKeysExt last = null;
    /// <summary>
    /// Makes Up and Down scroll the UIDraggablePanel on this object instead of changing the
    /// selection.
    /// </summary>
    public bool isScrollView = false;
    /// <summary>
    /// Fallbacks used when the matching selectOn target exists but its GameObject is not
    /// activeSelf.
    /// </summary>
    public UIButtonKeysExt selectOnLeftBackup = null;
    public UIButtonKeysExt selectOnRightBackup = null;
    public UIButtonKeysExt selectOnDownBackup = null;
    public UIButtonKeysExt selectOnUpBackup = null;
    /// <summary>
    /// Receives the selection when this component is disabled, and on click when release is set.
    /// </summary>
    public UIButtonKeysExt selectOnDisable = null;
    public bool release = false;

    /// <summary>
    /// Static, so one press on any instance suspends OnKey on all instances until the release
    /// arrives.
    /// </summary>
    public static bool isPressed = false;

    void Awake()
    {
        // Any other device removes the component, leaving the base UIButtonKeys behaviour alone.
        if (!(AndroidPlugin.Core.IsGoogleTV() || AndroidPlugin.Core.IsLexibox()))
        {
            Destroy(this);
        }
    }

    void Start()
    {
        enabled = true;

        // The object takes the selection only when no active object already holds it, yet it is
        // highlighted in either case.
        if (startsSelected)
        {
            if (!NGUITools.GetActive(UICamera.selectedObject))
            {
                UICamera.selectedObject = gameObject;
                UICamera.Notify(gameObject, "OnHover", true);
            }
            else
            {
                UICamera.Notify(gameObject, "OnHover", true);
            }
        }
        else
        {
            UICamera.Notify(gameObject, "OnHover", false);
        }
    }

    /// <summary>
    /// Repeats Start so that re-enabled menus restore the same selection and hover state.
    /// </summary>
    void OnEnable()
    {
        enabled = true;

        if (startsSelected)
        {
            if (!NGUITools.GetActive(UICamera.selectedObject))
            {
                UICamera.selectedObject = gameObject;
                UICamera.Notify(gameObject, "OnHover", true);
            }
            else
            {
                UICamera.Notify(gameObject, "OnHover", true);
            }
        }
        else
        {
            UICamera.Notify(gameObject, "OnHover", false);
        }
    }

    void OnKey(KeyCode key)
    {
        if (isPressed)
            return;

        if (enabled && NGUITools.GetActive(gameObject))
        {
            switch (key)
            {
                case KeyCode.LeftArrow:
                    if (selectOnLeft != null)
                    {
                        // The selection is set optimistically and then corrected below if the
                        // target turns out to be inactive.
                        UICamera.selectedObject = selectOnLeft.gameObject;

                        if (!selectOnLeft.gameObject.activeSelf)
                        {
                            if (selectOnLeftBackup != null)
                            {
                                if (selectOnLeftBackup.gameObject.activeSelf)
                                {
                                    UICamera.selectedObject = selectOnLeftBackup.gameObject;
                                }
                                else
                                {
                                    // The backup is also inactive, so the selection stays on this
                                    // button.
                                    UICamera.selectedObject = gameObject;
                                }
                            }
                            else
                            {
                                UICamera.selectedObject = gameObject;
                            }
                        }

                        // This checks the original left target even when the selection fell back
                        // to the backup or stayed here.
                        if (selectOnLeft.gameObject.GetComponent<UIButtonKeysExt>().backToLast)
                        {
                            selectOnLeft.gameObject.GetComponent<UIButtonKeysExt>().selectOnRight = gameObject.GetComponent<UIButtonKeysExt>();
                        }
                    }
                    break;
                case KeyCode.RightArrow:
                    if (selectOnRight != null)
                    {
                        UICamera.selectedObject = selectOnRight.gameObject;

                        if (!selectOnRight.gameObject.activeSelf)
                        {
                            if (selectOnRightBackup != null)
                            {
                                if (selectOnRightBackup.gameObject.activeSelf)
                                {
                                    UICamera.selectedObject = selectOnRightBackup.gameObject;
                                }
                                else
                                {
                                    UICamera.selectedObject = gameObject;
                                }
                            }
                            else
                            {
                                UICamera.selectedObject = gameObject;
                            }
                        }

                        if (selectOnRight.gameObject.GetComponent<UIButtonKeysExt>().backToLast)
                        {
                            selectOnRight.gameObject.GetComponent<UIButtonKeysExt>().selectOnLeft = gameObject.GetComponent<UIButtonKeysExt>();
                        }
                    }
                    break;
                case KeyCode.UpArrow:
                    if (isScrollView)
                    {
                        // Example: at y = 420 the panel shifts by -140. Once y is 280 or less, Up
                        // does nothing.
                        if (GetComponent<UIDraggablePanel>().transform.localPosition.y > 280)
                        {
                            GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0, -140, 0));
                        }
                        // The return skips the selectOnUp handling entirely for scroll views.
                        return;
                    }

                    if (selectOnUp != null)
                    {
                        UICamera.selectedObject = selectOnUp.gameObject;

                        if (!selectOnUp.gameObject.activeSelf)
                        {
                            // This is the only direction that also sends OnHover to the backup it
                            // lands on.
                            if (selectOnUpBackup != null && selectOnUpBackup.gameObject.activeSelf)
                            {
                                UICamera.selectedObject = selectOnUpBackup.gameObject;
                                UICamera.Notify(UICamera.selectedObject, "OnHover", true);
                            }
                            else
                            {
                                UICamera.selectedObject = gameObject;
                            }
                        }

                        if (selectOnUp.gameObject.GetComponent<UIButtonKeysExt>().backToLast)
                        {
                            selectOnUp.gameObject.GetComponent<UIButtonKeysExt>().selectOnDown = gameObject.GetComponent<UIButtonKeysExt>();
                        }
                    }
                    break;
                case KeyCode.DownArrow:
                    if (isScrollView)
                    {
                        // The limit grows with the first child's child count. For example, 5
                        // children allow scrolling while y is below 700.
                        if (GetComponent<UIDraggablePanel>().transform.localPosition.y < transform.GetChild(0).transform.childCount * 140)
                        {
                            GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0, 140, 0));
                        }
                        return;
                    }

                    if (selectOnDown != null)
                    {
                        UICamera.selectedObject = selectOnDown.gameObject;

                        if (!selectOnDown.gameObject.activeSelf)
                        {
                            if (selectOnDownBackup != null && selectOnDownBackup.gameObject.activeSelf)
                            {
                                UICamera.selectedObject = selectOnDownBackup.gameObject;
                            }
                            else
                            {
                                UICamera.selectedObject = gameObject;
                            }
                        }

                        if (selectOnDown.gameObject.GetComponent<UIButtonKeysExt>().backToLast)
                        {
                            selectOnDown.gameObject.GetComponent<UIButtonKeysExt>().selectOnUp = gameObject.GetComponent<UIButtonKeysExt>();
                        }
                    }
                    break;
                case KeyCode.Tab:
                    // With Shift held, the search order is reversed to left, up, down, right.
                    // Without Shift it is right, down, up, left. Tab takes the first non-null link
                    // and does not check whether it is active.
                    if (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))
                    {
                        if (selectOnLeft != null)
                        {
                            UICamera.selectedObject = selectOnLeft.gameObject;
                        }
                        else if (selectOnUp != null)
                        {
                            UICamera.selectedObject = selectOnUp.gameObject;
                        }
                        else if (selectOnDown != null)
                        {
                            UICamera.selectedObject = selectOnDown.gameObject;
                        }
                        else if (selectOnRight != null)
                        {
                            UICamera.selectedObject = selectOnRight.gameObject;
                        }
                    }
                    else
                    {
                        if (selectOnRight != null)
                        {
                            UICamera.selectedObject = selectOnRight.gameObject;
                        }
                        else if (selectOnDown != null)
                        {
                            UICamera.selectedObject = selectOnDown.gameObject;
                        }
                        else if (selectOnUp != null)
                        {
                            UICamera.selectedObject = selectOnUp.gameObject;
                        }
                        else if (selectOnLeft != null)
                        {
                            UICamera.selectedObject = selectOnLeft.gameObject;
                        }
                    }
                    break;
            }
        }
    }

    void OnClick()
    {
        // The release branch runs only when the menu branch does not apply.
        if (enabled && selectOnClick != null && isMenu)
        {
            UICamera.selectedObject = selectOnClick.gameObject;
        }
        else if (release)
        {
            UICamera.selectedObject = selectOnDisable.gameObject;
        }
    }

    void OnPress(bool down)
    {
        // A press sets the shared flag and the matching release clears it.
        isPressed = down;
    }

    void OnDisable()
    {
        // The handoff happens only if the fallback component is itself enabled. Otherwise the
        // selection is left unchanged.
        if (enabled && selectOnDisable != null && selectOnDisable.enabled)
        {
            UICamera.selectedObject = selectOnDisable.gameObject;
        }
        else
        {
        }
    }
}
