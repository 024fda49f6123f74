/*
 * Implements a coin that falls under physics, bounces with decreasing height and can be collected
 * once the player is within 40 units. The value is added to pieceOwned on pickup. A non-static
 * coin expires after 5 seconds, blinking during its last 1.5. setCoin sets its value, timers and
 * velocity. While the coin is outside the camera zone, Update hides it and returns early, pausing
 * its timers.
 */
using UnityEngine;

public class Coin : BaseSpawnable {

    public GameObject mAnim;
    public bool isStatic;
    public FootCollider footCollider;
    private SkeletonAnimation spine;
    private float timeCanTake;
    private float rebond;
    private float timeLife;
    private float timeBlink;
    private int coins;

    public void setCoin(Vector3 pPos, Vector2 pVel, int pValue) {
        spine = mAnim.GetComponent<SkeletonAnimation>();
		spine.skeletonDataAsset = SpineData.Instance.dataCoin;
        spine.Initialize();
		spine.state.SetAnimation("animation", true);
    	transform.parent = GameManager.Instance.panelGame.transform;
        transform.localScale =  new Vector3(1f, 1f, 1f);
        transform.position = pPos;
        rigidbody.velocity = pVel;
        rigidbody.useGravity = true;
        coins = pValue;
        rebond = 2f;
        timeCanTake = 0.3f;
        timeLife = 5f;
    }

    public void Start() {
        setCoin(transform.position, rigidbody.velocity, 1);
    }

    public void Update() {
        Vector3 mPos = transform.position;
        Vector3 camPos = GameManager.mainCamera.transform.position;
        if (Mathf.Abs(mPos.x - camPos.x) > GameManager.tailleZoneX || Mathf.Abs(mPos.y - camPos.y) > GameManager.tailleZoneY) {
            mAnim.GetComponent<Renderer>().enabled = false;
            return;
        }
        mAnim.renderer.enabled = true;
        mPos = transform.localPosition;
        Vector3 playerPos = GameManager.Instance.Player1.transform.localPosition;
        int colX = Common.Absi(mPos.x - playerPos.x);
        int colY = Common.Absi(mPos.y - playerPos.y);
        // Setting timeCanTake to 0 after a pickup blocks a second one. The timer is only
        // decremented while above zero, and a pickup needs it below zero.
        if (colX < 40 && colY < 40 && timeCanTake < 0.0) {
            Sounds.snd_ig_coin.Play();
            timeCanTake = 0.0f;
            GameManager.Instance.pieceOwned += coins;
            rigidbody.useGravity = false;
            rigidbody.velocity = Vector3.zero;
            mAnim.transform.localPosition = new Vector3(mAnim.transform.localPosition.x, mAnim.transform.localPosition.y, -1200f);
            Deleted = true;
        }
        float t = Time.deltaTime;
        if (timeCanTake > 0.0)
            timeCanTake -= t;
        // timeBlink climbs at 15 per second and wraps from above 1 back to -1. The coin is
        // therefore visible for roughly half of each cycle of about 0.13 s.
        timeBlink += 15f * t;
        if (timeBlink > 1.0)
            timeBlink = -1f;
        if (!isStatic) {
            timeLife -= t;
            if (timeLife <= 1.5) {
                if (timeBlink >= 0.0)
                    mAnim.GetComponent<Renderer>().enabled = true;
                else
                    mAnim.GetComponent<Renderer>().enabled = false;
            }
            if (timeLife <= 0.0)
                Deleted = true;
        }
    }

    public void OnCollisionEnter(Collision collision) {
        bool contactBelow = false;
        for (int i = 0; i < collision.contacts.Length; i++) {
            if (collision.contacts[i].point.y < transform.position.y)
                contactBelow = true;
        }
        // Bounces happen only off contacts below the coin while grounded. Each bounce sets upward
        // speed to rebond and then cuts rebond to 60%: 2, then 1.2, then 0.72.
        if (contactBelow && collision.impactForceSum.y > 0.0 && footCollider.isTouch) {
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, rebond, rigidbody.velocity.z);
            rebond *= 0.6f;
        }
    }
}
