using UnityEngine;

/// <summary>
/// Tweener, qui permet de mettre en place la logique des tweens mais pas forcement à animer (on peut s'en servir pour suivre un poisson, pour tourner une navette spatial ou autre)
/// Il a deux mode:
/// pEnabled = true; commence une animation entre des valeurs
/// pEnabled = false; reste sur la valeur de départ jusqu'à l'appel de Activate()
/// </summary>
public class Tweener
{
    /// <summary>
    /// Each half-trip runs from the current value to vTarget; on arrival, looping swaps the two
    /// ends so the value ping-pongs.
    /// </summary>
    bool vLoop;
    bool vMoving;
    bool vEnabled;
    float vTarget1, vTarget2, vTarget, vSpeed, vValue;
    bool vAdd;

    /// <summary>
    /// With pEnabled false, the value stays at pFrom until Activate(), which then starts pFrom to
    /// pTo.
    /// </summary>
    public Tweener(float pFrom, float pTo, float pSpeed, bool pEnabled, bool pLoop)
    {
        if (pEnabled)
        {
            SetTarget(pFrom, pTo);
        }
        else
        {
            vMoving = false;
            vValue = pFrom;
            vTarget1 = pFrom;
            vTarget2 = pTo;
        }
        vEnabled = pEnabled;
        vSpeed = pSpeed;
        vLoop = pLoop;
    }

    public void Activate()
    {
        vEnabled = true;
        if (!vMoving)
        {
            // Only starts a trip if none is under way, so calling Activate() mid-trip does not
            // restart it.
            SetTarget(vTarget1, vTarget2);
        }
    }

    public void Disable()
    {
        vEnabled = false;
    }

    public float GetValue()
    {
        return vValue;
    }

    /// <summary>
    /// Signed speed: +vSpeed while rising, -vSpeed while falling, 0 when stopped.
    /// </summary>
    public float GetSens()
    {
        if (vMoving)
        {
            return ((vAdd) ? 1 : -1) * vSpeed;
        }
        return 0;
    }

    /// <summary>
    /// Stores the ends swapped so the next SetTarget(vTarget1, vTarget2) runs the way back.
    /// Example: SetTarget(0, 10) gives vTarget1 = 10 and vTarget2 = 0, so the next trip is 10 to 0.
    /// </summary>
    private void SetTarget(float pFrom, float pTo)
    {
        vTarget1 = pTo;
        vTarget2 = pFrom;
        vTarget = pTo;
        vValue = pFrom;
        vMoving = true;
        if (pFrom < pTo)
        {
            vAdd = true;
        }
        else
        {
            vAdd = false;
        }
    }

    /// <summary>
    /// Le tweener ne bouge pas tout seul, il faut le mettre à jour. (version de base prenant en compte le Time.deltaTime pour le calcul du mouvement)
    /// </summary>
    public void Update()
    {
        Update(Time.deltaTime);
    }

    /// <summary>
    /// Le tweener ne bouge pas tout seul, il faut le mettre à jour. (version alternative prenant une valeur pour la variation de temps en paramètre)
    /// </summary>
    /// <param name="dt">le temps en second écoulé depuis la dernière frame</param>
    public void Update(float dt)
    {
        if (vMoving)
        {
            // Example: speed 5 and dt 0.5 gives a step of 2.5; going 0 to 10 arrives after 2 s.
            float vWay = dt * vSpeed;

            if (vAdd)
            {
                vValue += vWay;
                if (vValue >= vTarget)
                {
                    // Clamped to the end; the extra part of the step is dropped, not carried into
                    // the return trip.
                    vValue = vTarget;
                    vMoving = false;
                    // After Disable() a looping tweener still finishes its current trip, then
                    // stays at the end.
                    if (vLoop && vEnabled)
                    {
                        SetTarget(vTarget1, vTarget2);
                    }
                }
            }
            else
            {
                vValue -= vWay;
                if (vValue <= vTarget)
                {
                    vValue = vTarget;
                    vMoving = false;
                    if (vLoop && vEnabled)
                    {
                        SetTarget(vTarget1, vTarget2);
                    }
                }
            }
        }
    }
}
