/*
 * Acts as a refill and checkpoint post. While the post is inside the camera zone, it refills any
 * Pompier standing close to it. It also sprays a fan of drops, at most once per second, when a
 * Pompier that is not full arrives or when setLastBorne reports true.
 */
using System;
using UnityEngine;

public class Borne : MonoBehaviour {

    public UISprite sprite;
    private float nextRefill;

    public void setBorne(Vector3 p) {
        transform.parent = GameManager.Instance.panelGame.transform;
        transform.localScale = Vector3.one;
        transform.position =  p;
    }

    public void Update() {
        if (GameManager.Instance.Status != GameManager.RUNNING)
            return;
        Transform cam = GameManager.mainCamera.transform;
        if (Mathf.Abs(transform.position.x - cam.position.x) > GameManager.tailleZoneX || Mathf.Abs(transform.position.y - cam.position.y) > GameManager.tailleZoneY) {
            sprite.enabled = false;
        } else {
            sprite.enabled = true;
            if (nextRefill > 0.0)
            {
                nextRefill -= Time.deltaTime;
                if (nextRefill < 0.0)
                    nextRefill = 0.0f;
            }
            foreach (Pompier pompier in GameManager.pompiers) {
                if (Common.Absi(transform.localPosition.x - pompier.transform.localPosition.x) < 40 && Common.Absi(transform.localPosition.y - pompier.transform.localPosition.y) < 40) {
                    // Because of short-circuiting, setLastBorne is only called when the first test
                    // fails. Either branch restarts the 1 s cooldown and sprays ten drops at
                    // angles from 45° to 126° in 9° steps. Each drop's speed is scaled by a random
                    // 0.7 to 1.0, and its vertical speed is 2.5 times its horizontal speed.
                    if ((nextRefill <= 0.0 && !pompier.IsFullWater()) || pompier.setLastBorne(transform.localPosition)) {
                        nextRefill = 1f;
                        Sounds.snd_ig_checkpoint.Play();
                        for (int index = 0; index < 10; ++index) {
                            int angle = 45 + index * 9;
                            float scale = UnityEngine.Random.value * 0.3f + 0.7f;
                            GameManager.newGoutte(transform.localPosition.x, transform.localPosition.y, Mathf.Cos(Mathf.Deg2Rad * angle) * 1f * scale, Mathf.Sin(Mathf.Deg2Rad * angle) * 2.5f * scale, 1f);
                        }
                    }
                    // refill runs every frame a Pompier is within 40 units on both axes, whatever
                    // the cooldown.
                    pompier.refill();
                }
            }
        }
    }
}
