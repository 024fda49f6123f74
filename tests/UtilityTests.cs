/*
 * Checks small helpers one at a time, with time driven through Host.Step so every frame delta is
 * exact. Tweeners are updated by hand with explicit deltas. Clock and FPSManager are updated after
 * Host.Step and write to NGUI labels. ByteArrayReader is fed hand-built byte records.
 * UIPanelScroller and Rotate run as components while Host steps frames and moves the mouse.
 * ManagerFont is built with one font set per language, and InAppManager's Encrypt and Decrypt are
 * checked on round trips and on malformed input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Tweener, Clock, FPSManager, ByteArrayReader, UIPanelScroller, Rotate, ManagerFont and InAppManager's
// Encrypt/Decrypt (ItemObjetCache: ShopTests.LostAndFound...).
public class UtilityTests : SceneTest
{
	/********************************* Tweener *********************************/

	[Fact]
	public void TweenerRunsToItsTargetAndStopsThere()
	{
		// Runs from 0 to 100 at 100 units a second, active and not looping; GetSens is the signed
		// speed, and 0 once stopped.
		Tweener t = new Tweener(0, 100, 100, true, false);
		t.Update(0.5f);
		Assert.Equal(50f, t.GetValue());
		Assert.Equal(100f, t.GetSens());
		// Another 0.75 s would reach 125; the value stops at 100 and the speed drops to 0.
		t.Update(0.75f);
		Assert.Equal(100f, t.GetValue());
		Assert.Equal(0f, t.GetSens());
		t.Update(1f);
		Assert.Equal(100f, t.GetValue());
	}

	[Fact]
	public void LoopingTweenerPingPongsDropsTheOvershootAndStopsAfterDisable()
	{
		Tweener t = new Tweener(0, 100, 100, true, true);
		// 1.5 s reaches 100 after 1 s; the spare 0.5 s is dropped rather than carried into the way
		// back.
		t.Update(1.5f);
		Assert.Equal(100f, t.GetValue());
		Assert.Equal(-100f, t.GetSens());
		t.Update(0.25f);
		Assert.Equal(75f, t.GetValue());
		// 5 s is far more than the 0.75 s left to reach 0, so the value stops there and turns
		// round.
		t.Update(5f);
		Assert.Equal(0f, t.GetValue());
		Assert.Equal(100f, t.GetSens());
		// Disabled mid-trip: the trip ends, then it stays.
		t.Update(0.5f);
		t.Disable();
		t.Update(2f);
		Assert.Equal(100f, t.GetValue());
		Assert.Equal(0f, t.GetSens());
	}

	[Fact]
	public void DisabledTweenerWaitsForActivateAndRunsBackOnTheNext()
	{
		// Built inactive, so it ignores updates until Activate.
		Tweener t = new Tweener(0, 100, 100, false, false);
		t.Update(1f);
		Assert.Equal(0f, t.GetValue());
		t.Activate();
		t.Update(0.5f);
		t.Activate();   // mid-trip: no restart
		t.Update(0.25f);
		Assert.Equal(75f, t.GetValue());
		t.Update(1f);
		Assert.Equal(100f, t.GetValue());
		t.Activate();   // a finished trip: the way back
		t.Update(0.25f);
		Assert.Equal(75f, t.GetValue());
	}

	/********************************** Clock **********************************/

	static void Tick(Clock c, float dt)
	{
		// The clock's Update counts the frame time that Host.Step has just advanced.
		Host.Step(dt);
		c.Update();
	}

	[Fact]
	public void ClockShowsElapsedMinutesAndSeconds()
	{
		UILabel label = new GameObject("Clock").AddComponent<UILabel>();
		Clock clock = new Clock(label.gameObject);
		Tick(clock, 59.5f);
		// At 59.5 s the label shows 00:59, so partial seconds are dropped.
		Assert.Equal("time\n00:59", label.text);
		Tick(clock, 0.5f);
		Assert.Equal("time\n01:00", label.text);
		Tick(clock, 3545f);
		// 59.5 + 0.5 + 3545 = 3605 s shows as 60:05, so minutes keep counting past an hour.
		Assert.Equal("time\n60:05", label.text);
	}

	[Fact]
	public void ClockCountsWithoutLabelStopsWhenPausedAndResets()
	{
		// A null object gives a clock without a label, and it still counts.
		Clock clock = new Clock(null);
		Tick(clock, 75f);
		clock.Paused = true;
		Tick(clock, 10f);
		Assert.Equal(75f, clock.Value);

		UILabel label = new GameObject("Clock").AddComponent<UILabel>();
		// Setting Label writes the current value at once, so 75 s shows as 01:15.
		clock.Label = label;
		Assert.Equal("time\n01:15", label.text);
		clock.Reset();
		clock.Paused = false;
		// A zero step still refreshes the label after Reset.
		Tick(clock, 0f);
		Assert.Equal("time\n00:00", label.text);
	}

	/******************************** FPSManager ********************************/

	[Fact]
	public void FpsManagerShowsTheFramesPerSecondOfTheIntervalOnItsLabel()
	{
		UILabel label = new GameObject("Fps").AddComponent<UILabel>();
		// FPSManager is static; Start binds the label that Update writes to.
		FPSManager.Start(label);
		Host.Step(0.125f);
		FPSManager.Update();
		Assert.Equal("", label.text);
		Host.Step(0.375f);
		FPSManager.Update();
		// 8 then 2.667 frames per second over the half second.
		Assert.Equal("5.33333", label.text);
	}

	/****************************** ByteArrayReader ******************************/

	[Fact]
	public void ReaderTakesATileRecordAsLevelLoaderReadsIt()
	{
		// Little-endian, signed: col 12, row -3, flag angle|flip|ofsY + mode 1, type 7, angle -90, flip 3, ofsY 300, then 0x01020304.
		ByteArrayReader br = new ByteArrayReader(new byte[] { 12, 0, 0xFD, 0xFF, 0x1B, 7, 0xA6, 0xFF, 3, 0x2C, 0x01, 4, 3, 2, 1 });
		// Fields are read least significant byte first: 0xA6 0xFF as int16 is -90, 0x2C 0x01 is
		// 300, and 04 03 02 01 is 0x01020304.
		Assert.Equal(12, br.ReadInt16());
		Assert.Equal(-3, br.ReadInt16());
		// The flag 0x1B = 0x10 | 0x08 | 0x02 | 0x01 is read first and tells the Read_ calls below
		// which fields follow.
		int flag = br.ReadByte();
		Assert.Equal(7, br.ReadByte());
		// A Read_ call consumes bytes only when its bit is set, so the order of the calls decides
		// which bytes each field gets.
		Assert.Equal(-90, br.Read_Angle(flag));
		Assert.Equal(3, br.Read_Flip(flag));
		Assert.Equal(300, br.Read_OfsY(flag));
		Assert.Equal(0x01020304, br.ReadInt32());
	}

	[Fact]
	public void ReaderOptionalFieldsConsumeOnlyWhenTheirBitIsSet()
	{
		ByteArrayReader br = new ByteArrayReader(new byte[] { 5, 0, 9 });
		int modesOnly = 0x70;
		Assert.Equal(0, br.Read_Angle(modesOnly) + br.Read_Flip(modesOnly) + br.Read_OfsX(modesOnly)
			+ br.Read_OfsY(modesOnly) + br.Read_Tag(modesOnly));
		// Nothing was consumed above, so the tag (bit 128) reads bytes 5, 0 as 5, and the flip
		// (bit 2) takes the next byte, 9.
		Assert.Equal(5, br.Read_Tag(128));
		Assert.Equal(9, br.Read_Flip(2));
	}

	[Fact]
	public void ReaderThrowsPastTheEndOfData()
	{
		ByteArrayReader br = new ByteArrayReader(new byte[] { 1, 2, 3 });
		Assert.Throws<IndexOutOfRangeException>(() => br.ReadInt32());
		Assert.Equal(0x0201, br.ReadInt16());   // the failed read moved nothing
		// One byte is left for a two-byte read; this read also fails without moving, so 3 is read
		// next.
		Assert.Throws<IndexOutOfRangeException>(() => br.ReadInt16());
		Assert.Equal(3, br.ReadByte());
		Assert.Throws<IndexOutOfRangeException>(() => br.ReadByte());
		// A null array fails on the first read, not in the constructor.
		Assert.Throws<NullReferenceException>(() => new ByteArrayReader(null).ReadByte());
	}

	/****************************** UIPanelScroller ******************************/

	// A 400x400 touch zone at the middle of a 1280x720 screen, and a list whose widgets are contentHeight high.
	static Transform MakeScroller(float contentHeight)
	{
		// An orthographic size of 360 spans 720 units over the 720-pixel screen, so one pixel of
		// mouse travel moves the list one unit.
		Camera cam = new GameObject("Camera").AddComponent<Camera>();
		cam.orthographicSize = 360;
		cam.transform.position = new Vector3(0, 0, -100);
		GameObject zone = new GameObject("Scroller");
		zone.AddComponent<BoxCollider>().size = new Vector3(400, 400, 10);
		GameObject content = new GameObject("Content");
		// The list starts at y 250, which is also its top limit.
		content.transform.localPosition = new Vector3(0, 250, 0);
		UISprite item = new GameObject("Item").AddComponent<UISprite>();
		item.transform.parent = content.transform;
		item.transform.localScale = new Vector3(100, contentHeight, 1);
		// The collider marks the zone where a press must start; child is the object the scroller
		// moves.
		zone.AddComponent<UIPanelScroller>().child = content;
		return content.transform;
	}

	static void Mouse(float y, bool down, float x = 640)
	{
		Host.SetMouse(new Vector3(x, y, 0), 0, down);
		Host.Step(0.02f);
	}

	[Fact]
	public void ScrollerDragsTheListWithinItsHeight()
	{
		Transform content = MakeScroller(1000);
		Mouse(360, true);
		// Pressing at the centre (640, 360) lands in the zone; dragging 100 pixels up moves the
		// list from 250 to 350.
		Mouse(460, true);
		Assert.Equal(350f, content.localPosition.y);
		// Dragging to 1000 would give 250 + 640 = 890, so the list stops at 750.
		Mouse(1000, true);
		Assert.Equal(750f, content.localPosition.y);   // -250 + 1000
		// Dragging back to 100 would give -10, so the list stops at the top, 250.
		Mouse(100, true);
		Assert.Equal(250f, content.localPosition.y);
		Mouse(100, false);

		// A press outside the zone does not take the list.
		Mouse(10, true, 10);
		Mouse(300, true, 10);
		Assert.Equal(250f, content.localPosition.y);
		NoErrors();
	}

	[Fact]
	public void ScrollerKeepsAShortListAtTheTop()
	{
		// A list only 300 high does not move when dragged 100 pixels.
		Transform content = MakeScroller(300);
		Mouse(360, true);
		Mouse(460, true);
		Assert.Equal(250f, content.localPosition.y);
		NoErrors();
	}

	/********************************** Rotate **********************************/

	[Fact]
	public void RotateTurnsBySpeedDegreesPerSecond()
	{
		Rotate r = new GameObject("Gear").AddComponent<Rotate>();
		r.speed = 90f;
		// Fifty 0.02 s frames at 90 degrees a second add up to 90, in both angle and the
		// transform's z.
		Host.Run(1f, 0.02f);
		Assert.Equal(90f, r.angle, 3);
		Assert.Equal(90f, r.transform.localRotation.eulerAngles.z, 3);
		NoErrors();
	}

	/******************************** ManagerFont ********************************/

	static UIFont Font(string name) { return new GameObject(name).AddComponent<UIFont>(); }

	[Theory]
	[InlineData(SystemLanguage.French, 0)]    // a matching set stops the search
	[InlineData(SystemLanguage.English, 2)]   // none matches: the last set, whatever its language
	public void ManagerFontReplacesTheFontsForTheLanguage(SystemLanguage language, int expected)
	{
		Host.SystemLanguage = language;
		// Replacements pair by index: refs[0] gets listFont[0] of the chosen set and refs[1] gets
		// listFont[1].
		List<UIFont> refs = new List<UIFont> { Font("big"), Font("small") };
		List<FontReplace> sets = new List<FontReplace>();
		foreach (string lng in new[] { "fr", "ru", "de" })
			sets.Add(new FontReplace { lng = lng, listFont = new List<UIFont> { Font(lng + "Big"), Font(lng + "Small") } });
		Host.Build(() => {
			ManagerFont m = new GameObject("ManagerFont").AddComponent<ManagerFont>();
			m.listFontRef = refs;
			m.listFontReplacement = sets;
		});
		Assert.Same(sets[expected].listFont[0], refs[0].replacement);
		Assert.Same(sets[expected].listFont[1], refs[1].replacement);
	}

	/*************************** InAppManager Encrypt ***************************/

	[Fact]
	public void EncryptThenDecryptGivesTheInputBack()
	{
		string e = InAppManager.Encrypt("Fireman 42!", "k3y");
		// Each character becomes four decimal digits, so 11 characters give 44.
		Assert.Matches("^[0-9]{44}$", e);
		Assert.Equal("Fireman 42!", InAppManager.Decrypt(e, "k3y"));
	}

	[Fact]
	public void TamperedValueDecryptsToOtherTextOrThrows()
	{
		Assert.Equal("00420041", InAppManager.Encrypt("AB", "k"));   // 'A'^'k' = 42, 'B'^'k' = 41
		// 0043 decodes as 43 ^ 'k' = 64, '@'; a changed digit gives another character rather than
		// an error.
		Assert.Equal("@B", InAppManager.Decrypt("00430041", "k"));
		// A wrong key gives other text rather than an error.
		Assert.NotEqual("AB", InAppManager.Decrypt("00420041", "j"));
		// Six digits do not make whole groups of four.
		Assert.Throws<ArgumentOutOfRangeException>(() => InAppManager.Decrypt("004200", "k"));
		// 'x' is not a digit, so parsing fails.
		Assert.Throws<FormatException>(() => InAppManager.Decrypt("00x2", "k"));
		// 0300 parses as 300, which is out of range for the decoded value, unlike 0042.
		Assert.Throws<OverflowException>(() => InAppManager.Decrypt("0300", "k"));
	}
}
