using System.Linq;
using UnityEngine;
using Xunit;

// PointeurDude, the arrow to the victims, placed on screen by the level scene's UI camera.
public class PointerTests : LevelTest
{
	[Fact]
	public void WhileTheFiremanAndAVictimStandStillTheArrowStaysPutPointingAtIt()
	{
		// The victim 20 cells right and 4 down (1000 and 200 panel units): off screen to the right, below the fireman.
		new LevelFile().R(Rec.Fireman, 2, 5, M1).R(Rec.Victim, 22, 9, M1).Box(0, 6, 40, 7).Save(1, 2);
		Play(1, 2);
		PointeurDude pointer = All<PointeurDude>().Single();
		Run(2f);
		Vector3 at = pointer.transform.position;
		Run(1f);
		Assert.Equal(at, pointer.transform.position);
		// At the screen's right edge (95%), at the victim's height: a pixel a panel unit from the fireman in the middle.
		Vector3 screen = pointer.cam.WorldToScreenPoint(at);
		Assert.Equal(1280 * 0.95f, screen.x, 1);
		Assert.Equal(360f + Gm.mDudeA.transform.localPosition.y - P1.transform.localPosition.y, screen.y, 1);
		Assert.Equal(1f, pointer.sprite.alpha);
		Assert.Equal(-11.31f, (pointer.sprite.transform.rotation.eulerAngles.z + 180) % 360 - 180, 1);
		NoErrors();
	}
}
