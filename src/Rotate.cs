/*
 * Spins the object about z: FixedUpdate advances angle by speed degrees per second, and Update
 * applies it.
 */
using UnityEngine;

public class Rotate : MonoBehaviour 
{
    public float angle;
    public float speed = 0.1f;

    public void Update()
    {
        transform.localRotation = Quaternion.Euler(0, 0, angle);
    }

    public void FixedUpdate()
    {
        angle += speed*Time.deltaTime;
    }
}
