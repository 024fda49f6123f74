using UnityEngine;

/// <summary>
/// A fire (made by Fire.create, drawn by Fire): it burns the fireman who touches it, and one drop of
/// water puts it out, leaving ashes and a bonus unless giveNothing.
/// </summary>
public class Ennemi1 : BaseEntity {

	public Fire mAnim;
	public bool giveNothing;
	private bool extinguished;

	public override int BaseType {
		get { return 1; }
	}

	public void Awake() {
		ColX = 25;
		ColY = 25;
	}

	/// <summary>
	/// Places the fire under the game panel at the panel position.
	/// </summary>
	public void setEnnemi(Vector3 pos) {
		transform.parent = GameManager.Instance.panelGame.transform;
		transform.localScale = Vector3.one;
		transform.localPosition = pos;
	}

	public void Update() {
		if (GameManager.Instance.Status != GameManager.RUNNING || extinguished)
			return;
		Pompier player = GameManager.Instance.Player1;
		Vector3 p = transform.localPosition;
		Vector3 pc = player.transform.localPosition;
		if (Common.Absi(p.x - pc.x) < 40 && Common.Absi(p.y - pc.y) < 40) {
			player.laMort();
		}
	}

	/// <summary>
	/// A put-out fire leaves the enemy lists here, after every loop over them in this frame.
	/// </summary>
	public void LateUpdate() {
		if (extinguished) {
			GameManager.ennemies.Remove(this);
			GameManager.activeEnnemies.Remove(this);
			enabled = false;
		}
	}

	public override void OnGoutteHit(Goutte goutte) {
		if (extinguished)
			return;
		Extinguish();
		goutte.ruisselle();
	}

	/// <summary>
	/// Puts the fire out: ashes, the extinguish sound and the fire bonus unless giveNothing. Drops stop
	/// testing it at once; it leaves GameManager.ennemies at the end of the frame.
	/// </summary>
	public void Extinguish() {
		if (extinguished)
			return;
		extinguished = true;
		GameManager.activeEnnemies.Remove(this);
		if (mAnim != null)
			mAnim.SetAsh();
		Sounds.snd_mob1_extinguish.Play();
		if (!giveNothing)
			GameManager.GiveBonus(transform.position, Config.bonuses.fire, false);
	}
}
