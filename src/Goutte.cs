/*
 * Moves a droplet sprite under gravity each frame and hands it to the first enemy or switch it
 * touches. setGoutte must run first: it fetches the sprite, fixes its size, picks a random scale
 * and alpha, and sizes the collision box. Update then moves the drop, despawns it once it leaves
 * the camera zone, and while hit is false tests enemies, then switches. ruisselle slows and
 * shrinks the drop on its first call, setting hit so later frames skip collision tests, and
 * deletes it on a second call.
 */
using System;
using UnityEngine;

/// <summary>
/// Classe gérant une goutte.
/// </summary>
public class Goutte : BaseSpawnable
{
	/// <summary>
	/// Only its size is set in setGoutte; Update moves its center to the drop's world position each
	/// frame.
	/// </summary>
	private Bounds bounds;
	private float life;
	public Sprite spriteGoutte;
	public Vector3 vel;
	public bool hit;

	#region Public methods

	public void setGoutte(Vector3 pos, Vector2 v, float life)
	{
		spriteGoutte = gameObject.GetComponent<Sprite>();
		spriteGoutte.Atlas = GameManager.ATLAS[VarsManager.Instance.worldToLoad - 1];
		// Alpha lands in (0.6, 1]; Update later overrides it with 0.9 times life.
		spriteGoutte.Alpha = 1.0f - UnityEngine.Random.value * 0.4f;
		spriteGoutte.ForcedWidth = 22;
		spriteGoutte.ForcedHeight = 11;

		vel = v;
		// Scale is in [1, 2) and also widens the collision box below.
		float scale = 1+UnityEngine.Random.value*1;
		transform.parent = GameManager.Instance.panelGame.transform;
		transform.localScale=new Vector3(scale,scale,1);
		transform.localPosition = new Vector3(pos.x,pos.y,-800);
		transform.localRotation = Quaternion.Euler(0, 0, Mathf.Rad2Deg * Mathf.Atan2(v.y, v.x));
		this.life = life;
		hit = false;
		Matrix4x4 m = transform.localToWorldMatrix;
		// Box size is 8*scale times the matrix diagonal on x and y, and 50 times m22 on z.
		bounds=new Bounds(Vector3.zero,new Vector3(8*scale*m.m00,8*scale*m.m11,50*m.m22));
	}

	public void Update()
	{
		if(GameManager.Instance.Status != GameManager.RUNNING)
			return;
		Vector3 posActu = transform.localPosition;
		float t = Time.deltaTime;
		
		// calcul du vecteur résultant de toutes les forces appliquées
		vel.x += Physics.gravity.x*t;
		vel.y += Physics.gravity.y*t;
	
		// déplacement de la goutte
		posActu.x += vel.x *GameManager.uiScaleX* t;
		posActu.y += vel.y *GameManager.uiScaleY* t;

		// mise à jour de la position du gameobject de la goutte
		transform.localPosition = posActu;
		transform.localRotation = Quaternion.Euler(0, 0, Mathf.Rad2Deg * Mathf.Atan2(vel.y, vel.x));

		//Vérifie que la position de la goutte se trouve dans l'écran, si non on la déspawn.
		
		Transform cameraTransform = GameManager.mainCamera.transform;
		Vector3 pos = transform.position;
		Vector3 posScreen = pos - cameraTransform.position;
		int limX = GameManager.tailleZoneX;
		int limY = GameManager.tailleZoneY;
		// The zone is tested in world space relative to the camera, not in the panel's local
		// space.
		if(posScreen.x < -limX || posScreen.y < -limY || posScreen.x > limX || posScreen.y > limY)
		{
			Deleted=true;
			return;
		}

		// Example: life 0.99, as set by ruisselle, gives alpha 0.891.
		spriteGoutte.Alpha = 0.9F*life;

		if(!hit)
		{
			ListOf<BaseEntity> ennemies = GameManager.activeEnnemies;
			int nbEnnemi = ennemies.Count;
			for(int i = 0 ; i<nbEnnemi ; i++)
			{
				BaseEntity ennemi = ennemies[i];
				Vector3 ennemiPos = ennemi.gameObject.transform.localPosition;
				// Overlap test in local space with an 8-unit margin added to each enemy's
				// ColX/ColY; the return allows at most one target per frame and skips the switch
				// test.
				if(Common.Absi(posActu.x-ennemiPos.x)<ennemi.ColX+8 && Common.Absi(posActu.y-ennemiPos.y)<ennemi.ColY+8)
				{
					ennemi.OnGoutteHit(this);
					return;
				}
			}
		}
		
		// Zeroing z makes the switch test ignore depth, since the drop sits at local z -800.
		pos.z=0;
		bounds.center=pos;
		if(!hit)
		{
			ListOf<BlocSwitch> switches=GameManager.switches;
			int sw=switches.Count;
			for(int i=0;i<sw;i++)
			{
				BlocSwitch s=switches[i];
				BoxCollider bc=s.mainCollider;
				if(bounds.Intersects(bc.bounds))
				{
					s.OnGoutteHit(this);
					return;
				}
			}
		
		}
	}

	public void ruisselle()
	{
		if(!hit)
		{
			float random = UnityEngine.Random.value*0.5f;
			// First contact shrinks both axes by the same random amount, up to 0.5.
			transform.localScale= new Vector3(transform.localScale.x-random,transform.localScale.y-random,1);
			// Example: vel (80, 20) becomes (10, -30).
			vel = new Vector2(vel.x/8,vel.y/2-40);
			life = 0.99F;
			hit = true;
		}
		else
		{
			// Once hit, a further call deletes the drop.
			vel = new Vector2(vel.x/8,vel.y/2-40);
			Deleted = true;
		}
	}

	#endregion
}
