/*
 * Drives a boss that walks back and forth under physics and kills the player on contact. It runs
 * three independent random timers: one for a pair of angled shots, one for a ring of projectiles
 * aimed around the player, and one for short bursts of fire enemies placed on the ground. Awake
 * builds the Spine sprite, the body collider, the rigidbody and a trigger foot collider that
 * reports whether it stands on something. Collision callbacks turn it at walls or make it jump
 * towards the player. Water drops drain its life and turn it around.
 */
using System;
using UnityEngine;

public class Boss1 : BaseEntity {

    private FootCollider footCollider;
    private SkeletonAnimation sprite;
    private float life;
    private int step;
    private float sens;
    private float hurt;
    private float timeFire;
    private float timeShoot;
    private float timeShrapnel;
    private int fireSpawnCount;
    private RaycastHit hit;
    private Ray ray;

    public void Awake() {
        ColX = 50;
        ColY = 50;
        sens = -1f;
        life = 50f;
        gameObject.layer = 10;
        fireSpawnCount = 3;
        // First delays are random: shots after 3 to 6 s, fire bursts after 4 to 8 s, shrapnel
        // after 10 to 30 s.
        timeShoot = UnityEngine.Random.value * 3f + 3f;
        timeFire = UnityEngine.Random.value * 4f + 4f;
        timeShrapnel = UnityEngine.Random.value * 20f + 10f;
        sprite = MonoBehaviourExtension.New<SkeletonAnimation>(this, "anim", gameObject.transform, new Vector3(10f, -20f, -710f));
        sprite.skeletonDataAsset = SpineData.Instance.dataEnnemi2;
        sprite.Initialize();
        sprite.state.SetAnimation("walk", true);
        BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
        boxCollider.material = GameManager.instance.defaultMaterial;
        boxCollider.size = new Vector3(35f, 35f, 50f);
        Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        rigidbody.useGravity = true;
        rigidbody.drag = 2f;
        rigidbody.angularDrag = 0.0f;
        GameObject foot = new GameObject("FootCollider");
        foot.transform.parent = gameObject.transform;
        foot.transform.localRotation = Quaternion.identity;
        foot.transform.localScale = Vector3.one;
        foot.transform.localPosition = new Vector3(0.0f, -16f, 0.0f);
        foot.layer = 10;
        boxCollider = foot.AddComponent<BoxCollider>();
        boxCollider.material = GameManager.instance.defaultMaterial;
        boxCollider.size = new Vector3(30f, 6f, 50f);
        boxCollider.isTrigger = true;
        footCollider = foot.AddComponent<FootCollider>();
        ray = new Ray(Vector3.zero, Vector3.zero);
        hit = new RaycastHit();
    }

    public void Start() {
        transform.localScale = new Vector3( 2.5f, 2.5f, 1f);
    }

    public void Update() {
        if (GameManager.Instance.Status != GameManager.RUNNING)
            return;
        Transform cam = GameManager.mainCamera.transform;
        // Off-screen the boss is hidden and skips every timer, its movement and the contact check,
        // so it stays inert until it comes back into the camera zone.
        if (Mathf.Abs(transform.position.x - cam.position.x) > GameManager.tailleZoneX || Mathf.Abs(transform.position.y - cam.position.y) > GameManager.tailleZoneY) {
            sprite.GetComponent<Renderer>().enabled = false;
        } else {
            sprite.GetComponent<Renderer>().enabled = true;
            if (timeShoot > 0.0)
                timeShoot -= Time.deltaTime;
            else {
                timeShoot = UnityEngine.Random.value * 3f + 3f;
                SpawnShoot();
            }
            if (timeShrapnel > 0.0)
                timeShrapnel -= Time.deltaTime;
            else {
                timeShrapnel = UnityEngine.Random.value * 20f + 10f;
                SpawnShrapnel();
            }
            // A fire burst places up to fireSpawnCount fires 0.5 s apart. Each attempt needs the
            // foot touching, floor within reach and a free cell, and is retried every frame until
            // it succeeds. Once the count reaches zero, the next frame rearms the timer for 4 to 8
            // s with a count of 3.
            if (timeFire > 0.0)
                timeFire -= Time.deltaTime;
            else if (fireSpawnCount > 0) {
                if (footCollider.isTouch && HasFloor() && SpawnFire()) {
                    --fireSpawnCount;
                    timeFire = 0.5f;
                }
            } else {
                timeFire = UnityEngine.Random.value * 4f + 4f;
                fireSpawnCount = 3;
            }
            if (hurt > 0.0) {
                hurt -= Time.deltaTime;
                if (hurt < 0.0)
                    hurt = 0.0f;
            }
            // Example: with ratioEnnemiSpeed 1, the boss walks at 0.4 units per second, or 0.24
            // while hurt. Only x is set here, so gravity keeps its effect on y.
            float speed = GameManager.Instance.ratioEnnemiSpeed * 0.4f;
            if (hurt > 0.0)
                speed *= 0.6f;
            rigidbody.velocity = new Vector3(speed * sens, rigidbody.velocity.y, 0.0f);
            Transform player = GameManager.instance.Player1.transform;
            // The contact test uses local positions with ColX and ColY, both 50 from Awake, on
            // each axis.
            if (Common.Absi(transform.localPosition.x - player.localPosition.x) < ColX && Common.Absi(transform.localPosition.y - player.localPosition.y) < ColY)
                GameManager.instance.Player1.laMort();
        }
    }

    public override void OnGoutteHit(Goutte goutte) {
        // Each hit slows the boss for 0.3 s and removes 0.1 life, so the starting 50 lasts about
        // 500 hits.
        hurt = 0.3f;
        if (life > 0.0) {
            life -= 0.1f;
            if (life <= 0.0) {
                life = 0.0f;
                Die();
            }
        }
        // The boss turns to walk against the direction the drop was travelling.
        if (goutte.vel.x < 0.0)
            GotoRight();
        else
            GotoLeft();
        goutte.GetComponent<Goutte>().ruisselle();
    }

    public override void Die() {
        Sounds.snd_mob5_kill.Play();
        GameManager.GiveBonus(transform.position, Config.bonuses.boss1, false);
        Instantiate(GameManager.Instance.prefabPoufAnim, new Vector3(transform.position.x, transform.position.y, -2f), Quaternion.identity);
        UnityEngine.Object.Destroy(gameObject);
        if (TagID <= 0)
            return;
        VarsManager.setSecret(TagID, true, true);
    }

    public void OnCollisionEnter(Collision collision) {
        col(collision);
    }

    public void OnCollisionStay(Collision collision) {
        col(collision);
    }

    /// <summary>
    /// Casts straight down from the boss. It reports floor only when something is hit and that
    /// object's local y is less than 70 below the boss's own local y.
    /// </summary>
    private bool HasFloor() {
        ray.origin = transform.position;
        ray.direction = Vector3.down;
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity,  512)) {
            return transform.localPosition.y - hit.transform.localPosition.y < 70.0;
        }
        return false;
    }

    /// <summary>
    /// A contact normal with x near 1 points right, so the wall is on the left, and -1 means a wall
    /// on the right. When the boss is grounded against a wall, it turns away if the player is
    /// behind it. If the player lies beyond the wall, it instead jumps with an upward speed of 2.4.
    /// </summary>
    private void col(Collision c) {
        if (GameManager.Instance.Status != GameManager.RUNNING)
            return;
        bool wallOnRight = false;
        bool wallOnLeft = false;
        for (int index = 0; index < c.contacts.Length; ++index) {
            if (Common.ApproximatelyEquals(c.contacts[index].normal.x, 1f))
                wallOnLeft = true;
            if (Common.ApproximatelyEquals(c.contacts[index].normal.x, -1f))
                wallOnRight = true;
        }
        if (wallOnRight && footCollider.isTouch) {
            if (transform.localPosition.x > GameManager.Instance.Player1.transform.localPosition.x)
                GotoLeft();
            else
                rigidbody.velocity = new Vector3(rigidbody.velocity.x, 2.4f, 0.0f);
        }
        if (!wallOnLeft || !footCollider.isTouch)
            return;
        if (transform.localPosition.x < GameManager.Instance.Player1.transform.localPosition.x)
            GotoRight();
        else
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, 2.4f, 0.0f);
    }

    private void GotoRight() {
        if (sens == 1.0)
            return;
        sens = 1f;
        // Mirroring the sprite also mirrors its 10-unit x offset, which keeps the art aligned with
        // the body.
        sprite.transform.localScale = new Vector3(-1f, 1f, 1f);
		sprite.transform.localPosition = new Vector3(-10f, -20f, -710f);
    }

    private void GotoLeft() {
        if (sens == -1.0)
            return;
        sens = -1f;
        sprite.transform.localScale = new Vector3(1f, 1f, 1f);
		sprite.transform.localPosition = new Vector3(10f, -20f, -710f);
    }

    public bool SpawnFire() {
        // The position is snapped to a 50-unit grid by Common.RoundTo. No fire is placed if any
        // enemy of BaseType 1 already lies within 50 units on both axes, so fires never stack in
        // one cell.
        float pX = Common.RoundTo(transform.localPosition.x - 2f, 50f);
        float pY = Common.RoundTo(transform.localPosition.y + 2f, 50f);
        foreach (BaseEntity baseEntity in GameManager.ennemies) {
            if (baseEntity != null && baseEntity.BaseType == 1) {
                if (Common.Absi(baseEntity.transform.localPosition.x - pX) < 50) {
                    if (Common.Absi(baseEntity.transform.localPosition.y - pY) < 50)
                        return false;
                }
            }
        }
        GameObject fire = Fire.create().gameObject;
        fire.transform.localPosition = new Vector3(pX, pY, 0.0f);
        Ennemi1 ennemi = fire.GetComponent<Ennemi1>();
        // Fires made by the boss give nothing when they are put out.
        ennemi.giveNothing = true;
        GameManager.AddEnnemie(ennemi);
        Sounds.snd_mob3_detect.Play();
        return true;
    }

    public void SpawnShrapnel() {
        Sounds.snd_mob5_shoot.Play();
        Transform player = GameManager.Instance.Player1.transform;
        float dx = player.localPosition.x - transform.localPosition.x;
        float dy = player.localPosition.y - transform.localPosition.y;
        float angle = Mathf.Atan2(dy, dx);
        // Projectiles are placed at steps of 0.785 rad, about 45°, around the full circle. The
        // first one points straight at the player, each moves at speed 300, and the set is fired
        // from the boss's position.
        for (float offset = 0.0f; offset < 6.28f; offset += 0.785f)
            LevelLoader.add_Projectile2(transform.localPosition, new Vector3(Mathf.Cos(angle + offset) * 300f, Mathf.Sin(angle + offset) * 300f));
    }

    public void SpawnShoot() {
        Instantiate(GameManager.Instance.prefabPoufAnim, new Vector3(transform.position.x, transform.position.y), Quaternion.identity);
        Sounds.snd_mob5_shoot.Play();
        // Two projectiles at 45° and 135° with speed 470.
        GameManager.newProjectile(transform.localPosition.x, transform.localPosition.y, 45f, 470f);
        GameManager.newProjectile(transform.localPosition.x, transform.localPosition.y, 135f, 470f);
    }
}
