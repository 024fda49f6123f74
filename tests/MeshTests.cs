/*
 * Builds Sprite, GUI_Texture and Fire components on bare GameObjects, with atlases and textures
 * made in code, then steps the host so each one builds its quad and checks vertices, uvs,
 * triangles, colours and renderer setup. The sprites' pixel rects and the texture sizes give the
 * expected numbers by plain division. Fire reads its atlas from a GameManager that FireLevel
 * builds and keeps disabled, and the static mesh flag is cleared both before each fire level and
 * after every test through Dispose.
 */
using System;
using UnityEngine;
using Xunit;

// Sprite, GUI_Texture and Fire: the quads they compute from atlas sprites and textures.
public class MeshTests : SceneTest, IDisposable
{
	/// <summary>
	/// xUnit makes a new instance per test and disposes it afterwards, so the reset runs after each
	/// test, including a failed one.
	/// </summary>
	public void Dispose()
	{
		ForgetFireMeshes();
	}

	// Fire keeps its meshes in statics built by the first Start: the next fire starts again from its own atlas.
	static void ForgetFireMeshes()
	{
		SetStatic(typeof(Fire), "init", false);
	}

	/// <summary>
	/// Only the name and the pixel rect inside the texture are filled in.
	/// </summary>
	static UIAtlas.Sprite S(string name, float x, float y, float w, float h)
	{
		return new UIAtlas.Sprite { name = name, inner = new Rect(x, y, w, h) };
	}

	static UIAtlas MakeAtlas(int width, int height, params UIAtlas.Sprite[] sprites)
	{
		UIAtlas a = new GameObject("Atlas").AddComponent<UIAtlas>();
		a.spriteMaterial = new Material("");
		// The texture size is what the uvs are divided by: on 256x128, x 32 gives u 0.125.
		a.spriteMaterial.mainTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
		a.spriteList.AddRange(sprites);
		return a;
	}

	static Vector3 V(float x, float y) { return new Vector3(x, y, 0); }

	/// <summary>
	/// sharedMesh stays null until the component has built a quad, which the missing-sprite tests
	/// rely on.
	/// </summary>
	static Mesh MeshOf(Component c) { return c.GetComponent<MeshFilter>().sharedMesh; }

	/********************************* Sprite *********************************/

	[Fact]
	public void SpriteBuildsItsQuadFromTheAtlasInnerRect()
	{
		UIAtlas atlas = MakeAtlas(256, 128, S("goutte", 32, 16, 20, 10));
		Sprite s = new GameObject("Goutte").AddComponent<Sprite>();
		s.Atlas = atlas;
		s.SpriteName = "goutte";
		Host.Step(0.02f);

		Mesh m = MeshOf(s);
		// Corners go top-left, top-right, bottom-right, bottom-left around the centre; u runs from
		// 32/256 = 0.125 to 52/256 = 0.203125.
		Assert.Equal(new[] { V(-10, 5), V(10, 5), V(10, -5), V(-10, -5) }, m.vertices);
		// v counts from the bottom: y 16..26 on a 128-high texture gives 0.875..0.796875.
		Assert.Equal(new[] { new Vector2(0.125f, 0.875f), new Vector2(0.203125f, 0.875f),
			new Vector2(0.203125f, 0.796875f), new Vector2(0.125f, 0.796875f) }, m.uv);
		// Two triangles, 0-1-2 and 2-3-0, cover the quad.
		Assert.Equal(new[] { 0, 1, 2, 2, 3, 0 }, m.triangles);
		Assert.All(m.colors, c => Assert.Equal(Color.white, c));
		Assert.Same(atlas.spriteMaterial, s.GetComponent<MeshRenderer>().sharedMaterial);
		NoErrors();
	}

	[Theory]
	[InlineData(Sprite.AlignHorizontalEnum.AlignCenter, Sprite.AlignVerticalEnum.AlignMiddle, -16, 16, -5, 5)]  // odd pixel dropped
	[InlineData(Sprite.AlignHorizontalEnum.AlignLeft, Sprite.AlignVerticalEnum.AlignTop, 0, 33, 0, 11)]
	[InlineData(Sprite.AlignHorizontalEnum.AlignRight, Sprite.AlignVerticalEnum.AlignBottom, -33, 0, -11, 0)]
	public void SpriteForcedSizeStretchesTheSameRegionAroundItsAlignment(Sprite.AlignHorizontalEnum h,
		Sprite.AlignVerticalEnum v, float sx, float ex, float sy, float ey)
	{
		Sprite s = new GameObject("Sprite").AddComponent<Sprite>();
		s.Atlas = MakeAtlas(256, 128, S("goutte", 32, 16, 20, 10));
		s.SpriteName = "goutte";
		s.ForcedWidth = 33;
		s.ForcedHeight = 11;
		s.AlignHorizontal = h;
		s.AlignVertical = v;
		Host.Step(0.02f);

		Mesh m = MeshOf(s);
		// The forced size moves only the vertices: 33 wide centred gives 16, not 16.5, on each
		// side.
		Assert.Equal(new[] { V(sx, ey), V(ex, ey), V(ex, sy), V(sx, sy) }, m.vertices);
		// The bottom-right uv is the same as the unforced sprite's, so the same atlas region is
		// stretched.
		Assert.Equal(new Vector2(0.203125f, 0.796875f), m.uv[2]);
	}

	[Fact]
	public void SpriteRetriesAMissingSpriteAndRebuildsOnChange()
	{
		UIAtlas atlas = MakeAtlas(256, 128);
		Sprite s = new GameObject("Sprite").AddComponent<Sprite>();
		s.Atlas = atlas;
		s.SpriteName = "goutte";
		Host.Step(0.02f);
		// With the sprite missing, no mesh is built and nothing is logged as an error.
		Assert.Null(MeshOf(s));

		// Adding the sprite later is picked up on the next step without setting the name again.
		atlas.spriteList.Add(S("goutte", 0, 0, 20, 10));
		Host.Step(0.02f);
		Assert.Equal(V(-10, 5), MeshOf(s).vertices[0]);

		// Alpha greys the whole colour, as Goutte uses it.
		s.Alpha = 0.5f;
		Host.Step(0.02f);
		Assert.All(MeshOf(s).colors, c => Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), c));
		NoErrors();
	}

	/******************************* GUI_Texture *******************************/

	static GUI_Texture MakeTexture(float w, float h)
	{
		GUI_Texture t = new GameObject("Tex").AddComponent<GUI_Texture>();
		// The texture is 64x32 but the inner size is 4x3; the quad follows the inner size until
		// PixelPerfect.
		t.Texture = new Texture2D(64, 32, TextureFormat.ARGB32, false);
		t.InnerWidth = w;
		t.InnerHeight = h;
		return t;
	}

	[Fact]
	public void GuiTextureMapsTheWholeTextureOnACentredQuad()
	{
		GUI_Texture t = MakeTexture(4, 3);
		Host.Step(0.02f);

		Mesh m = MeshOf(t);
		Assert.Equal(new[] { V(-2, 1.5f), V(2, 1.5f), V(2, -1.5f), V(-2, -1.5f) }, m.vertices);
		Assert.Equal(new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0) }, m.uv);
		Assert.Equal(new[] { 0, 1, 2, 2, 3, 0 }, m.triangles);
		Assert.All(m.colors, c => Assert.Equal(Color.white, c));
		MeshRenderer mr = t.GetComponent<MeshRenderer>();
		Assert.Same(t.Texture, mr.sharedMaterial.mainTexture);
		// No collider is made unless UseCollider is set.
		Assert.False(mr.castShadows);
		Assert.Null(t.GetComponent<BoxCollider>());
		NoErrors();
	}

	[Theory]
	[InlineData(GUI_Texture.AlignHorizontalEnum.AlignLeft, GUI_Texture.AlignVerticalEnum.AlignTop, 0, 64, 0, 32)]
	[InlineData(GUI_Texture.AlignHorizontalEnum.AlignRight, GUI_Texture.AlignVerticalEnum.AlignBottom, -64, 0, -32, 0)]
	public void GuiTexturePixelPerfectSizesQuadAndColliderToTheTextureAtOnce(GUI_Texture.AlignHorizontalEnum h,
		GUI_Texture.AlignVerticalEnum v, float sx, float ex, float sy, float ey)
	{
		GUI_Texture t = MakeTexture(4, 3);
		t.AlignHorizontal = h;
		t.AlignVertical = v;
		t.UseCollider = true;
		Host.Step(0.02f);
		// PixelPerfect resizes the quad and the collider to 64x32 without another step.
		t.PixelPerfect();

		Assert.Equal(new[] { V(sx, ey), V(ex, ey), V(ex, sy), V(sx, sy) }, MeshOf(t).vertices);
		BoxCollider bc = t.GetComponent<BoxCollider>();
		Assert.Equal(new Vector3(64, 32, 1), bc.size);
		// The collider's centre is the midpoint of the quad: for left and top, (32, 16).
		Assert.Equal(V((sx + ex) / 2, (sy + ey) / 2), bc.center);
	}

	[Fact]
	public void GuiTextureColliderFollowsUseColliderAndVisibleHidesAndShowsIt()
	{
		GUI_Texture t = MakeTexture(4, 3);
		t.UseCollider = true;
		Host.Step(0.02f);
		BoxCollider bc = t.GetComponent<BoxCollider>();
		// The collider takes the 4x3 inner size, with a depth of 1.
		Assert.Equal(new Vector3(4, 3, 1), bc.size);
		Assert.True(bc.isTrigger);

		// Turning UseCollider off removes the collider on the next step.
		t.UseCollider = false;
		Host.Step(0.02f);
		Assert.Null(t.GetComponent<BoxCollider>());

		t.Visible = false;
		Host.Step(0.02f);
		Assert.False(t.gameObject.activeSelf);

		t.Visible = true;
		Host.Step(0.02f);
		Assert.True(t.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void GuiTextureWithoutTextureBuildsNoMesh()
	{
		GUI_Texture t = new GameObject("Tex").AddComponent<GUI_Texture>();
		Host.Step(0.02f);
		Assert.Null(MeshOf(t));
		NoErrors();
	}

	/********************************** Fire **********************************/

	// A level's GameManager (kept from starting a level) with a fire atlas: flame i at x (i-1)*64, y 0,
	// 100x60; ash i at x (i-1)*64, y 128, 48x30; on a 512x256 texture, so a frame's index is u*8.
	static GameManager FireLevel()
	{
		// The flag is cleared before each fire is created, so it reads this atlas and not one left
		// from an earlier test.
		ForgetFireMeshes();
		UIAtlas a = MakeAtlas(512, 256);
		// Frame i starts at u (i-1)*64/512 = (i-1)/8, which FrameOf turns back into 0 to 5.
		for (int i = 1; i <= 6; i++) a.spriteList.Add(S("Flamme0" + i, (i - 1) * 64, 0, 100, 60));
		for (int i = 1; i <= 5; i++) a.spriteList.Add(S("Cendre0" + i, (i - 1) * 64, 128, 48, 30));
		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		// A disabled MonoBehaviour gets no Start or Update from Unity, so this manager only
		// supplies the atlas and panel.
		gm.enabled = false;
		gm.AtlasFire = a;
		gm.panelGame = new GameObject("PanelGame");
		return gm;
	}

	/// <summary>
	/// u 0.375 gives frame 3.
	/// </summary>
	static int FrameOf(Fire f) { return (int)(MeshOf(f).uv[0].x * 8); }

	[Fact]
	public void FireShowsAFlameFrameUnderTheGamePanel()
	{
		GameManager gm = FireLevel();
		Fire f = Fire.create();
		f.transform.localPosition = new Vector3(100, 50, 0);
		Host.Step(0.1f);

		Mesh m = MeshOf(f);
		// 100x60 shrunk by 1.5 is 66x40, so +-33 and +-20, raised by 20.
		Assert.Equal(new[] { V(-33, 40), V(33, 40), V(33, 0), V(-33, 0) }, m.vertices);
		float u = FrameOf(f) / 8f;
		Assert.Equal(new[] { new Vector2(u, 1), new Vector2(u + 0.1953125f, 1),
			new Vector2(u + 0.1953125f, 0.765625f), new Vector2(u, 0.765625f) }, m.uv);
		Assert.Same(gm.AtlasFire.spriteMaterial, f.GetComponent<MeshRenderer>().sharedMaterial);
		// The fire is parented under the game panel with its local position kept.
		Assert.Same(gm.panelGame.transform, f.transform.parent);
		Assert.Equal(new Vector3(100, 50, 0), f.transform.localPosition);
		Assert.False(f.isAshes);
		NoErrors();
	}

	[Fact]
	public void FireStepsOneFrameEvery8HundredthsAndWrapsAfterSix()
	{
		FireLevel();
		Fire f = Fire.create();
		Host.Step(0.1f);
		int first = FrameOf(f);
		for (int k = 1; k <= 6; k++) {
			Host.Step(0.1f);
			Assert.Equal((first + k) % 6, FrameOf(f));
		}
		// A half step on its own does not move the frame; a second one does.
		Host.Step(0.05f);
		Assert.Equal(first, FrameOf(f));
		Host.Step(0.05f);
		Assert.Equal((first + 1) % 6, FrameOf(f));
		NoErrors();
	}

	[Fact]
	public void ExtinguishedFireTurnsToAshesThatCycleOverFive()
	{
		Vars();   // its sound pool plays the extinguish
		FireLevel();
		Fire f = Fire.create();
		Host.Step(0.1f);
		Ennemi1 e = f.GetComponent<Ennemi1>();
		e.giveNothing = true;
		// Extinguishing switches the same object to the ash frames.
		e.Extinguish();

		Assert.True(f.isAshes);
		Mesh m = MeshOf(f);
		// 48x30 shrunk by 1.5 is 32x20, raised by 15; ashes sit at y 128..158.
		Assert.Equal(new[] { V(-16, 25), V(16, 25), V(16, 5), V(-16, 5) }, m.vertices);
		// The ash row's top is 1 - 128/256 = 0.5.
		Assert.Equal(0.5f, m.uv[0].y);
		int first = FrameOf(f);
		for (int k = 1; k <= 5; k++) {
			Host.Step(0.1f);
			Assert.Equal((first + k) % 5, FrameOf(f));
			Assert.Equal(0.5f, MeshOf(f).uv[0].y);
		}
		NoErrors();
	}
}
