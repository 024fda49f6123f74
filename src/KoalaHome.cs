/*
 * Slides the Spine koala down its anchor to an offset of -0.3, playing "down" while moving and
 * "idle" once settled. Re-enabling after Start picks the matching animation.
 */
using UnityEngine;

public class KoalaHome : MonoBehaviour
{
	private bool started = false;
	
	private UIAnchor anchor;
	private SkeletonAnimation anim;
	
	public void Awake()
	{
		this.anchor = this.GetComponent<UIAnchor>();
		this.anim = this.GetComponent<SkeletonAnimation>();
	}
	
	public void Start()
	{
		this.started = true;
		this.anim.state.SetAnimation("down",true);
	}
	
	public void OnEnable()
	{
		if(this.started == true)
		{
			if(anchor.relativeOffset.y == -0.3f)
			{
				this.anim.state.SetAnimation("idle",true);
			}
			else
			{
				this.anim.state.SetAnimation("down",true);
			}
		}
	}
	
	public void Update()
	{
		if(anchor.relativeOffset.y > -0.3f)
		{
			// A frame's step can pass -0.3; the next frame snaps it to exactly -0.3, which
			// OnEnable's exact comparison needs.
			anchor.relativeOffset.y -= 0.08f*Time.deltaTime;
		}
		else if(anchor.relativeOffset.y < -0.3f)
		{
			this.anim.state.SetAnimation("idle",true);
			anchor.relativeOffset.y = -0.3f;
		}
	}
}
