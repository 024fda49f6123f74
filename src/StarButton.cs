/*
 * Mouse presses on this object pass the button to Ask4RateScreen.Instance.OnStarClick.
 */
using UnityEngine;

public class StarButton : MonoBehaviour
{
    public void OnMouseDown()
    {
        Ask4RateScreen.Instance.OnStarClick(this);
    }
}
