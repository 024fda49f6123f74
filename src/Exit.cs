using UnityEngine;

/// <summary>
/// The level's exit. The fireman touching it ends the level: one star per rescued victim (slot A, B,
/// C gives star 1, 2, 3) saved for the current game mode, world and level; progression moved to the
/// next level; the coins picked up banked; then back to the level selector through the loading scene,
/// or after the last regular level of the last world to the menu's home, which offers the harder mode.
/// </summary>
public class Exit : MonoBehaviour {

	/// <summary>
	/// Regular levels per world; the bonus levels after them do not move the progression.
	/// </summary>
	const int LEVELS = 18;
	/// <summary>
	/// Worlds of the game: finishing the last one's last regular level offers the harder mode.
	/// </summary>
	const int WORLDS = 3;

	public UISprite sprite;

	public void setSprite() {
		sprite.spriteName = "exit";
	}

	public void Update() {
		GameManager gm = GameManager.Instance;
		if (gm.Status != GameManager.RUNNING)
			return;
		Vector3 p = transform.localPosition;
		Vector3 pc = gm.Player1.transform.localPosition;
		if (Common.Absi(p.x - pc.x) < 40 && Common.Absi(p.y - pc.y) < 40) {
			gm.Status = GameManager.ENDED;
			Sounds.snd_ig_goodjob.Play();
			VarsManager vars = VarsManager.Instance;
			int world = vars.worldToLoad;
			int level = vars.levelToLoad;
			string stars = "";
			for (int i = 0; i < gm.rescued.Length; i++) {
				stars += gm.rescued[i] ? "1" : "0";
			}
			vars.setStars(VarsManager.GameMode, world, level, stars);
			// Progression is world*1000+level of the next level; after the last one, the next world.
			if (level < LEVELS) {
				vars.setProgression(world * 1000 + level + 1);
			} else if (level == LEVELS) {
				vars.setProgression((world + 1) * 1000 + 1);
				// After the last world, to the menu's home, where the harder mode is offered.
				vars.tryItHarder = world == WORLDS;
			}
			vars.addCoins(gm.pieceOwned);
			gm.pieceOwned = 0;
			vars.loadGame = false;
			vars.goToLevelSelector = !vars.tryItHarder;
			vars.loadMenu = true;
			Application.LoadLevel("SceneLoading");
		}
	}
}
