using UnityEngine;

/// <summary>
/// The runner enemy of the level files: it runs and turns back at a wall, burns the fireman who
/// touches it, and drops put it out for a bonus.
/// </summary>
public class Ennemi2 : BaseEntity {

	private float flip;
	private float life;

	public void setEnnemi(Vector3 pos) {
		transform.parent = GameManager.Instance.panelGame.transform;
		transform.localScale = Vector3.one;
		transform.localPosition = pos;
		flip = -1;
		life = 1;
	}

	void Update () {
		if(GameManager.Instance.Status!=GameManager.RUNNING){
			rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,rigidbody.velocity.z);
			return;
		}
		rigidbody.velocity = new Vector3(GameManager.Instance.ratioEnnemiSpeed*flip,rigidbody.velocity.y,rigidbody.velocity.z);

		Pompier pompier = GameManager.Instance.Player1;
		if(Common.Absi(transform.localPosition.x-pompier.transform.localPosition.x)<45){
			if(Common.Absi(transform.localPosition.y-pompier.transform.localPosition.y)<45){
				pompier.laMort();
			}
		}
	}

	public override void Die ()
	{
		GameManager.GiveBonus(transform.position, Config.bonuses.runner, false);
		GameManager.ennemies.Remove(this);
		GameManager.activeEnnemies.Remove(this);
		Destroy(this.gameObject);
	}

	public override void OnGoutteHit (Goutte goutte)
	{
		if(life>0){
			life-=.1f;
			// As the thrower: Die is called only once life drops below zero.
			if(life<0){
				life = 0;
				Die ();
			}
			goutte.ruisselle ();
		}
	}

	void OnCollisionEnter (Collision collision){
		col(collision);
	}

	void OnCollisionStay(Collision collision){
		col(collision);
	}

	/// <summary>
	/// A wall on one side (a contact normal of +1 or -1 on x) turns it back.
	/// </summary>
	void col (Collision c){
		for (int i = 0; i < c.contacts.Length; i++) {
			if (Common.ApproximatelyEquals (c.contacts [i].normal.x, 1)) {
				flip = 1;
			}
			if (Common.ApproximatelyEquals (c.contacts [i].normal.x, -1)) {
				flip = -1;
			}
		}
	}
}
