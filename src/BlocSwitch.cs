/*
 * Implements a level switch that turns on when the player overlaps it or a water drop hits it, and
 * can time back to the state it started in. setup builds the sprite and the box collider and must
 * run before Update, which reads mainCollider. Update then checks for player overlap and runs the
 * countdown each frame. SwitchON and SwitchOFF change the state, restart the countdown and pass
 * the same change on to every other registered switchable with the same tag, so linked switches
 * move together.
 */
using UnityEngine;

public class BlocSwitch : Decor, ISwitchable {

    public BoxCollider mainCollider;
    public float timeToLive;
    public float remainTime;
    public bool initialState;
    public bool switched;

    /// <summary>
    /// pOy is subtracted from y while pOx and pOz are added. pTtl is in milliseconds: 1500 gives a
    /// 1.5 s countdown, and 0 turns reverting off.
    /// </summary>
    public void setup(int pAngle, int pHFlip, int pVFlip, float pOx, float pOy, float pOz, int pTagID, int pTtl, bool pEnabled) {
        GameObject spriteObject = new GameObject("Sprite");
        Transform spriteTransform = spriteObject.transform;
        spriteTransform.parent = gameObject.transform;
        spriteTransform.localPosition = new Vector3(0.0f, -8f, 0.0f);
        spriteTransform.localScale = new Vector3(34f, 34f, 1f);
        spriteTransform.localRotation = Quaternion.identity;
        spriteObject.layer = 8;
        sprite = spriteObject.AddComponent<UISprite>();
        sprite.atlas = GameManager.Instance.AtlasFire;
        sprite.spriteName = pEnabled ? "switch_on" : "switch_off";
        mainCollider = gameObject.AddComponent<BoxCollider>();
        mainCollider.center = new Vector3(0.0f, -16f, 0.0f);
        mainCollider.size = new Vector3(30f, 17f, 50f);
        Vector3 localPosition = transform.localPosition;
        transform.localPosition = new Vector3(localPosition.x + pOx, localPosition.y - pOy, localPosition.z + pOz);
        if (pAngle != 0 || pHFlip != 0 || pVFlip != 0)
            transform.localRotation = Quaternion.Euler(new Vector3(pVFlip, pHFlip, -pAngle));
        remainTime = 0.0f;
        tagID = pTagID;
        // The switch starts in, and times back to, the state the level gives it.
        initialState = pEnabled;
        switched = pEnabled;
        timeToLive = pTtl / 1000f;
    }

    public void Update() {
        if (GameManager.Instance.Status != GameManager.RUNNING)
            return;
        if (mainCollider.bounds.Intersects(GameManager.Instance.Player1.mainCollider.bounds))
            SwitchON();
        // The countdown only runs while the switch differs from its initial state. When remainTime
        // reaches zero the switch is sent back, which also stops the countdown.
        if (timeToLive > 0.0f && switched != initialState) {
            remainTime -= Time.deltaTime;
            if (remainTime <= 0.0) {
                if (switched)
                    SwitchOFF();
                else
                    SwitchON();
            }
        }
    }

    public virtual void OnGoutteHit(Goutte e) {
        // The drop is consumed only when it actually turns the switch on; a switch that is already
        // on lets it pass.
        if (!SwitchON())
            return;
        e.Deleted = true;
        e.hit = true;
    }

    public int Ident {
        get {
            return tagID;
        }
    }

    public bool IsON {
        get {
            return switched;
        }
    }

    public bool IsOFF {
        get {
            return !switched;
        }
    }

    /// <summary>
    /// Returns the state after the change, so true means the switch is now on.
    /// </summary>
    public bool Toggle() {
        if (switched)
            SwitchOFF();
        else
            SwitchON();
        return switched;
    }

    public bool SwitchON() {
        // Returning early when already on also ends propagation: a linked switch that is reached
        // again through the chain does nothing, so switches that call each other cannot loop.
        if (switched)
            return false;
        Sounds.snd_ig_switch.Play();
        // Every change restarts the countdown at the full timeToLive.
        remainTime = timeToLive;
        switched = true;
        sprite.spriteName = "switch_on";
        foreach (ISwitchable switchable in GameManager.switchables) {
            if (switchable != this && switchable.Ident == tagID)
                switchable.SwitchON();
        }
        return true;
    }

    public bool SwitchOFF() {
        if (!switched)
            return false;
        Sounds.snd_ig_switch.Play();
        remainTime = timeToLive;
        switched = false;
        sprite.spriteName = "switch_off";
        foreach (ISwitchable switchable in GameManager.switchables) {
            if (switchable != this && switchable.Ident == tagID)
                switchable.SwitchOFF();
        }
        return true;
    }
}
