/*
 * Counts elapsed seconds while not paused and shows them on a label as "time" above MM:SS. The
 * label text is rewritten only when the whole-second value changes.
 */
using System;
using UnityEngine;

public class Clock {

    private UILabel _label;
    private bool _paused;
    private float _value;
    private int _lastValue = -1;

    public Clock(GameObject g) {
        if (g == null) {
            return;
        }
        _label = g.GetComponent<UILabel>();
    }

    public void Update() {
        if (!_paused) {
            _value += Time.deltaTime;
            UpdateUI();
        }
    }

    public void Reset() {
        // Setting _lastValue to -1 forces the next UpdateUI to redraw, even when the value is
        // still 0.
        _lastValue = -1;
        _value = 0f;
    }

    public float Value {
        get { return _value; }
    }

    public bool Paused {
        get { return _paused; }
        set { _paused = value; }
    }

    public UILabel Label {
        get { return _label; }
        set {
            _label = value;
            UpdateUI();
        }
    }

    public void UpdateUI() {
        if (_label == null) {
            return;
        }
        int val = (int)_value;
        if (val != _lastValue) {
            _lastValue = val;
            int minutes = val / 60;
            int seconds = val % 60;
            // Example: 75.4 s truncates to 75, which is shown as 01:15.
            _label.text = "time\n" + ((minutes < 10) ? "0" : String.Empty) + minutes + ":" + ((seconds < 10) ? "0" : String.Empty) + seconds;
        }
    }
}
