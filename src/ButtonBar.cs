/*
 * Lays out six small buttons in a row along the bottom of a background texture, spacing the active
 * ones evenly. The layout runs on the first Update and then again every 61 frames, so buttons that
 * are shown or hidden later are rearranged.
 */
using UnityEngine;

public class ButtonBar : MonoBehaviour {

    private Transform[] _buttons;
    private Transform _texture;
    private int _threshold;

    public void Start() {
        _buttons = new Transform[] { 
            Common.FindTransform("SmallButtonGameService"),
            Common.FindTransform("SmallButtonAOTD"),
            Common.FindTransform("SmallButtonFacebook"),
            Common.FindTransform("SmallButtonShare"),
            Common.FindTransform("SmallButtonSettings"),
            Common.FindTransform("SmallButtonNewsLetter")
        };
    }

    public void Update() {
        if (_threshold == 0) {
            _threshold = 60;
            _texture = Common.FindTransform("TextureBackground");
            Vector3 localScale = _texture.localScale;
            int enabledButtons = GetEnabledButtons();
            int i = 0;
            for (int j = 0; j < _buttons.Length; j++) {
                Transform trans = _buttons[j];
                if (trans != null && trans.gameObject.activeSelf) {
                    // Active buttons sit at equal fractions of the width, centred on zero.
                    // Example: with width 600 and two active buttons, the x positions are -100 and
                    // 100.
                    float x = (localScale.x / (enabledButtons + 1f) * (i + 1f)) - (localScale.x * 0.5f);
                    float y = localScale.y * 0.5f;
                    // Buttons sit 70 units above the texture's bottom edge.
                    trans.localPosition = new Vector3(x, -y + 70, transform.localPosition.z);
                    i++;
                }
            }
        } else {
            _threshold -= 1;
        }
    }

    private int GetEnabledButtons() {
        int enabled = 0;
        for (int j = 0; j < _buttons.Length; j++) {
            Transform trans = _buttons[j];
            if (trans != null && _buttons[j].gameObject.activeSelf) {
                enabled += 1;
            }
        }
        return enabled;
    }
}
