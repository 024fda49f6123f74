/*
 * Turns Horizontal and Vertical axis signs into arrow key states with per-frame edge detection,
 * and maps X to joystick button 0 and W to joystick button 2, the reverse of InputGoogleTV; other
 * keys go to Unity. Update must run once per frame before any query, since it copies the current
 * arrow states into the last-frame fields before sampling the axes again.
 */
using UnityEngine;

public class InputLexibox:InputBase 
{
	/// <summary>
	/// Static, so every instance shares one set of arrow states.
	/// </summary>
	private static bool _leftArrow=false;
	private static bool _rightArrow=false;
	private static bool _upArrow=false;	
	private static bool _downArrow=false;	

	private static bool _lastLeftArrow=false;
	private static bool _lastRightArrow=false;
	private static bool _lastUpArrow=false;	
	private static bool _lastDownArrow=false;	

	public override void Update()
	{
		_lastLeftArrow=_leftArrow;
		_lastRightArrow=_rightArrow;
		_lastUpArrow=_upArrow;
		_lastDownArrow=_downArrow;

		_leftArrow=Input.GetAxis("Horizontal")<0;
		_rightArrow=Input.GetAxis("Horizontal")>0;
		_upArrow=Input.GetAxis("Vertical")>0;
		_downArrow=Input.GetAxis("Vertical")<0;
	}
	
	public override bool GetKeyDown( KeyCode Key ) 
	{ 
		if(Key==KeyCode.LeftArrow)
		return _leftArrow && !_lastLeftArrow;
		if(Key==KeyCode.RightArrow)
		return _rightArrow && !_lastRightArrow;
		if(Key==KeyCode.UpArrow)
		return _upArrow && !_lastUpArrow;
		if(Key==KeyCode.DownArrow)
		return _downArrow && !_lastDownArrow;
		if(Key==KeyCode.X)
		return Input.GetKeyDown(KeyCode.JoystickButton0) ;
		if(Key==KeyCode.W)
		return Input.GetKeyDown(KeyCode.JoystickButton2) ;
		
		return Input.GetKeyDown( Key ) ; 
	}
	public override bool GetKeyUp( KeyCode Key ) { 
		if(Key==KeyCode.LeftArrow)
		return !_leftArrow && _lastLeftArrow;
		if(Key==KeyCode.RightArrow)
		return !_rightArrow && _lastRightArrow;
		if(Key==KeyCode.UpArrow)
		return !_upArrow && _lastUpArrow;
		if(Key==KeyCode.DownArrow)
		return !_downArrow && _lastDownArrow;
		if(Key==KeyCode.X)
		return Input.GetKeyUp(KeyCode.JoystickButton0) ;
		if(Key==KeyCode.W)
		return Input.GetKeyUp(KeyCode.JoystickButton2) ;
		
		return Input.GetKeyUp( Key ) ; 
	}
	public override bool GetKey( KeyCode Key ) { 
		if(Key==KeyCode.LeftArrow)
		return _leftArrow ;
		if(Key==KeyCode.RightArrow)
		return _rightArrow;
		if(Key==KeyCode.UpArrow)
		return _upArrow ;
		if(Key==KeyCode.DownArrow)
		return _downArrow ;
		if(Key==KeyCode.X)
		return Input.GetKey(KeyCode.JoystickButton0) ;
		if(Key==KeyCode.W)
		return Input.GetKey(KeyCode.JoystickButton2) ;
		
		return Input.GetKey( Key ) ; }  
}
