/*
 * Wraps UnityEngine.Input behind virtual members so a subclass can replace selected queries, such
 * as key states, while the rest fall through to Unity. Update does nothing here; subclasses use it
 * to sample per-frame state.
 */
using AOT;
using UnityEngine;

public class InputBase 
{
	public virtual void Update()
	{
	}
	
	public virtual Vector3 mousePosition { get { return Input.mousePosition;} }
	public virtual string inputString { get { return Input.inputString; } }
	
	public virtual string compositionString { get { return Input.compositionString; } }
	
	/// <summary>
	/// Setters forward writes to Input, so changes affect Unity's global input state.
	/// </summary>
	public virtual Vector2 compositionCursorPos { get { return Input.compositionCursorPos; } set { Input.compositionCursorPos=value; } }
	
	public virtual IMECompositionMode imeCompositionMode { get { return Input.imeCompositionMode; } set { Input.imeCompositionMode=value; } }
	
	public virtual int touchCount { get { return Input.touchCount; } }
	public virtual float GetAxis(string axisName) { return Input.GetAxis(axisName); }
	public virtual float GetAxisRaw(string axisName) { return Input.GetAxisRaw(axisName); }
	public virtual string[] GetJoystickNames() { return Input.GetJoystickNames(); }
	public virtual Touch GetTouch(int index) { return Input.GetTouch(index); }
	/// <summary>
	/// These key queries are the members the subclasses override to remap keys.
	/// </summary>
	public virtual bool GetKeyDown( KeyCode Key ) { return Input.GetKeyDown( Key ) ; }
	public virtual bool GetKeyUp( KeyCode Key ) { return Input.GetKeyUp( Key ) ; }
	public virtual bool GetKey( KeyCode Key ) { return Input.GetKey( Key ) ; }
	
	public virtual bool GetMouseButton(int Button) { return Input.GetMouseButton(Button) ; }  
	public virtual bool GetMouseButtonUp(int Button) { return Input.GetMouseButtonUp(Button) ; }  
	public virtual bool GetMouseButtonDown(int Button) { return Input.GetMouseButtonDown(Button) ;  }
}
