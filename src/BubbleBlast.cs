/*
 * Implements an enemy that hops in place and grows as water drops hit it. When its life runs out,
 * it bursts into four drifting bubbles and puts out every BaseType 1 enemy within 750 units. Awake
 * builds the sprite, collider, rigidbody and a small trigger foot collider. Update uses that foot
 * collider to restart the hop each time the enemy lands.
 */
using System;
using UnityEngine;

public class BubbleBlast : BaseEntity {

    private FootCollider footCollider;
    private Sprite sprite;
    private float life;
    private int step;

    public void Awake() {
        life = 10f;
        gameObject.layer = 10;
        sprite = MonoBehaviourExtension.New<Sprite>(this, "anim", gameObject.transform, new Vector3(0.0f, 0.0f, -710f));
        sprite.Atlas = GameManager.Instance.AtlasFire;
        sprite.SpriteName = "bubbleblast";
        sprite.ForcedHeight = 50f;
        sprite.ForcedWidth = 50f;
        BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
        boxCollider.material = GameManager.instance.defaultMaterial;
        boxCollider.size = new Vector3(40f, 40f, 50f);
        Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        rigidbody.useGravity = true;
        rigidbody.drag = 2f;
        rigidbody.angularDrag = 0f;
        GameObject foot = new GameObject("FootCollider");
        foot.transform.parent = gameObject.transform;
        foot.transform.localRotation = Quaternion.identity;
        foot.transform.localScale = Vector3.one;
        foot.layer = 10;
        foot.transform.localPosition = new Vector3(0.0f, -16f, 0.0f);
        boxCollider = foot.AddComponent<BoxCollider>();
        boxCollider.material = GameManager.instance.defaultMaterial;
        boxCollider.size = new Vector3(10f, 10f, 50f);
        boxCollider.isTrigger = true;
        footCollider = foot.AddComponent<FootCollider>();
    }

    public void Update() {
        if (GameManager.Instance.Status != GameManager.RUNNING)
            return;
        Transform cam = GameManager.mainCamera.transform;
        if (Mathf.Abs(transform.position.x - cam.position.x) > GameManager.tailleZoneX || Mathf.Abs(transform.position.y - cam.position.y) > GameManager.tailleZoneY)
            sprite.enabled = false;
        else {
            sprite.enabled = true;
            // Whenever the foot touches ground and the enemy is alive, velocity is replaced by a
            // straight upward 2. This zeroes horizontal speed, so pushes from drops only move it
            // while airborne.
            if (!footCollider.isTouch || life <= 0.0)
                return;
            rigidbody.velocity = new Vector3(0f, 2f, 0f);
        }
    }

    public override void OnGoutteHit(Goutte goutte) {
        // Each hit pushes the enemy along the drop's horizontal direction with a force of 1.7.
        float x = goutte.vel.x > 0 ? 1.7f : -1.7f;
        rigidbody.AddForce(x, 0f, 0f);
        if (life > 0.0) {
            // Life starts at 10 and drops 0.1 per hit, about 100 hits. life / 10 goes from 1 to 0
            // into Common.lerpLinear between 1.3 and 1 to set its scale.
            life -= 0.1f;
            if (life <= 0.0) {
                life = 0f;
                Die();
            }
            float scale = Common.lerpLinear(1.3f, 1f, life / 10f);
            transform.localScale = new Vector3(scale, scale, 1f);
        }
        goutte.ruisselle();
    }

    /// <summary>
    /// pX and pY only give the direction; the bubble always starts at this enemy's position and
    /// moves at 200 units per second along it.
    /// </summary>
    private void MakeBubble(float pX, float pY) {
        GameObject bubble = new GameObject("BBB");
        BubbleBlastBubble bubbleBlastBubble = bubble.AddComponent<BubbleBlastBubble>();
        bubble.transform.parent = GameManager.instance.panelGame.transform;
        bubble.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -710f);
        bubble.transform.localRotation = Quaternion.identity;
        bubble.transform.localScale = Vector3.one;
        bubbleBlastBubble.angle = UnityEngine.Random.Range(0.0f, 360f);
        bubbleBlastBubble.velX = pX * 200f;
        bubbleBlastBubble.velY = pY * 200f;
    }

    private void Explode() {
        // Distances are compared squared, so an enemy is affected when dx² + dy² is below 562500,
        // which is a radius of 750.
        float rangeSq = 750f * 750f;
        foreach (BaseEntity ennemie in GameManager.ennemies) {
            if (ennemie != null && ennemie != this) {
                Transform mTransform = ennemie.transform;
                float dx = mTransform.localPosition.x - transform.localPosition.x;
                float dy = mTransform.localPosition.y - transform.localPosition.y;
                if ((dx * dx) + (dy * dy) < rangeSq && ennemie.BaseType == 1)
                    ((Ennemi1)ennemie).Extinguish();
            }
        }
    }
    public override void Die() {
        Sounds.snd_mob2_detect.Play();
        GameManager.GiveBonus(transform.position, Config.bonuses.bubbleblast, false);
        Instantiate(GameManager.Instance.prefabPoufAnim, new Vector3(transform.position.x, transform.position.y, -2f), Quaternion.identity);
        // Four bubbles go left, right, down and up before this object is destroyed.
        MakeBubble(-1f, 0f);
        MakeBubble(1f, 0f);
        MakeBubble(0.0f, -1f);
        MakeBubble(0.0f, 1f);
        Explode();
        UnityEngine.Object.Destroy(gameObject);
        if (TagID <= 0)
            return;
        VarsManager.setSecret(TagID, false, true);
    }
}
