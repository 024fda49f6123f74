/*
 * Reads key states from the shared MyEventHandler.keyStates and keyLast arrays: index 0 left, 1
 * up, 2 right, 3 down, 4 X, 5 W, 6 Escape; other keys go to Unity. GetKeyDown and GetKeyUp compare
 * the current state with the snapshot taken in Update.
 */
using UnityEngine;

public class InputNearby:InputBase 
{
	public InputNearby()
	{

	}

	public override void Update()
	{
		// Copies every current state into keyLast, so a press or release is reported only if
		// keyStates changed after the most recent Update; keyLast must be at least as long as
		// keyStates.
		for(int i=0;i<MyEventHandler.keyStates.Length;i++)
		{
			MyEventHandler.keyLast[i]=MyEventHandler.keyStates[i];
		}
	}
	
	public override bool GetKeyDown( KeyCode Key ) 
	{ 
		// Index order is left, up, right, down, not left, right, up, down; any change must match
		// whatever writes keyStates.
		if(Key==KeyCode.LeftArrow)
		return MyEventHandler.keyStates[0] && !MyEventHandler.keyLast[0];
		if(Key==KeyCode.UpArrow)
		return MyEventHandler.keyStates[1] && !MyEventHandler.keyLast[1];
		if(Key==KeyCode.RightArrow)
		return MyEventHandler.keyStates[2] && !MyEventHandler.keyLast[2];
		if(Key==KeyCode.DownArrow)
		return MyEventHandler.keyStates[3] && !MyEventHandler.keyLast[3];
		if(Key==KeyCode.X)
		return MyEventHandler.keyStates[4] && !MyEventHandler.keyLast[4];
		if(Key==KeyCode.W)
		return MyEventHandler.keyStates[5] && !MyEventHandler.keyLast[5];
		if(Key==KeyCode.Escape)
		return MyEventHandler.keyStates[6] && !MyEventHandler.keyLast[6];
		return Input.GetKeyDown( Key ) ; 
	}
	public override bool GetKeyUp( KeyCode Key ) { 
		if(Key==KeyCode.LeftArrow)
		return !MyEventHandler.keyStates[0]  && MyEventHandler.keyLast[0];
		if(Key==KeyCode.UpArrow)
		return !MyEventHandler.keyStates[1]  && MyEventHandler.keyLast[1];
		if(Key==KeyCode.RightArrow)
		return !MyEventHandler.keyStates[2] && MyEventHandler.keyLast[2];
		if(Key==KeyCode.DownArrow)
		return !MyEventHandler.keyStates[3] && MyEventHandler.keyLast[3];
		if(Key==KeyCode.X)
		return !MyEventHandler.keyStates[4] && MyEventHandler.keyLast[4];
		if(Key==KeyCode.W)
		return !MyEventHandler.keyStates[5] && MyEventHandler.keyLast[5];
		if(Key==KeyCode.Escape)
		return !MyEventHandler.keyStates[6] && MyEventHandler.keyLast[6];
		return Input.GetKeyUp( Key ) ; 
	}
	public override bool GetKey( KeyCode Key ) { 
		if(Key==KeyCode.LeftArrow)
		return MyEventHandler.keyStates[0] ;
		if(Key==KeyCode.UpArrow)
		return MyEventHandler.keyStates[1] ;
		if(Key==KeyCode.RightArrow)
		return MyEventHandler.keyStates[2];
		if(Key==KeyCode.DownArrow)
		return MyEventHandler.keyStates[3] ;
		if(Key==KeyCode.X)
		return MyEventHandler.keyStates[4] ;
		if(Key==KeyCode.W)
		return MyEventHandler.keyStates[5] ;
		if(Key==KeyCode.Escape)
		return MyEventHandler.keyStates[6] ;
		return Input.GetKey( Key ) ; }  
}
