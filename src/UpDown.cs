using UnityEngine;

/// <summary>
/// Moving platform: while switched on it travels between its own cell and a target cell, back and
/// forth when looping, else one trip per switch-on. Switches with the same tag drive it.
/// </summary>
public class UpDown : Decor, ISwitchable {

	/// <summary>
	/// Travel speed in panel units per second.
	/// </summary>
	const float SPEED = 100f;

	private Vector3 start;
	private Vector3 target;
	private float distance;
	private bool switched;
	private Tweener tweener;

	/// <summary>
	/// Call after SetData: the start is where the platform stands then, the target the same offset
	/// from the target cell.
	/// </summary>
	public void Setup(int targetCol, int targetRow, bool enabled, bool loop, int tag) {
		start = transform.localPosition;
		target = new Vector3(start.x + LevelLoader.scaleX(targetCol) - cell.x, start.y + LevelLoader.scaleY(targetRow) - cell.y, start.z);
		distance = (target - start).magnitude;
		tagID = tag;
		switched = enabled;
		tweener = new Tweener(0, distance, SPEED, enabled, loop);
	}

	public void Update() {
		if (GameManager.Instance.Status != GameManager.RUNNING || distance == 0)
			return;
		tweener.Update();
		transform.localPosition = Vector3.Lerp(start, target, tweener.GetValue() / distance);
	}

	public int Ident {
		get { return tagID; }
	}

	public bool IsON {
		get { return switched; }
	}

	public bool IsOFF {
		get { return !switched; }
	}

	public bool Toggle() {
		if (switched)
			SwitchOFF();
		else
			SwitchON();
		return switched;
	}

	/// <summary>
	/// Starts a trip (the way back after a finished one); false when already on.
	/// </summary>
	public bool SwitchON() {
		if (switched)
			return false;
		switched = true;
		tweener.Activate();
		return true;
	}

	/// <summary>
	/// The trip under way ends, then the platform stays; false when already off.
	/// </summary>
	public bool SwitchOFF() {
		if (!switched)
			return false;
		switched = false;
		tweener.Disable();
		return true;
	}
}
