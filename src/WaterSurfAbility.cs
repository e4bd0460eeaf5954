/*
 * Passive ability that makes the animal float on water. Each Act casts a ray 10 units down from 5
 * units above the animal. When the hit is on the "Water" layer and the animal's height above it,
 * minus yGap, is below amplitude, it slows movement, turns off ground alignment and steers
 * vertical velocity toward the surface. Hitting something else, or rising past amplitude, restores
 * the saved settings. Without a MoveAbility the ability deactivates itself in AbilityStart.
 */
using UnityEngine;

public class WaterSurfAbility : PassiveAbility
{
    public float speedMultiplier = 0.3f;
    public float amplitude = 1.0f;
    public float yGap = 1.0f;
    public LayerMask layerMask;

    private int waterLayer;
    private float time = 0;
    private MoveAbility move;
    private FlyAbility fly;
    private bool rotateToGround;

    private bool activated = false;

    public override void AbilityStart()
    {
        base.AbilityStart();
        waterLayer = LayerMask.NameToLayer("Water");
        move = GetAbility<MoveAbility>();
        fly = GetAbility<FlyAbility>();

        if (move != null)
        {
            // The original ground-alignment setting is saved once here so it can be restored on
            // leaving the water.
            rotateToGround = move.rotateToGround;
        }
        else
        {
            AddDeactivator(this);
        }
    }

    public override void Act()
    {
        base.Act();
        //Over water
        if (move.active == true)
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position + Vector3.up * 5f, Vector3.down, out hit, 10, layerMask, QueryTriggerInteraction.Ignore) == true)
            {
                if (hit.collider.gameObject.layer == waterLayer)
                {
                    //Height over water
                    float overWater;
                    overWater = animal.transform.position.y - yGap - hit.point.y;
                    if (overWater < amplitude)
                    {
                        // The activated flag ensures the multiplier is applied once on entry and
                        // divided out once on exit: 1 becomes 0.3 and then 1 again.
                        if (activated == false)
                        {

                            move.rotateToGround = false;
                            move.speedMultiplyer *= speedMultiplier;
                            activated = true;
                        }

                        Vector3 normalPassed = animal.transform.eulerAngles;

                        // Pitch above 180 is made negative so the Lerp takes the short way: 350
                        // becomes -10.
                        if (normalPassed.x > 180)
                        {
                            normalPassed.x -= 360;
                        }

                        // Blends the current angles toward those returned by YZ(), by refreshTime
                        // each Act.
                        animal.transform.rotation = Quaternion.Euler(Vector3.Lerp(normalPassed, animal.transform.eulerAngles.YZ(), refreshTime));

                        // This is the target vertical speed. With amplitude 1, a height of 0.5
                        // gives -0.5 (sink) and a height of -0.5 gives +0.5 (rise).
                        float velocity = -overWater / amplitude;

                        // The Lerp factor is refreshTime times a value oscillating between 2.0 and
                        // 2.6, which makes the surface approach bob.
                        animal.rb.velocity = animal.rb.velocity.XZ(Mathf.Lerp(animal.rb.velocity.y, velocity, refreshTime * (Mathf.Sin(Time.time) * 0.3f + 2.3f)));
                    }
                    else
                    {
                        if (activated)
                        {
                            move.rotateToGround = rotateToGround;
                            move.speedMultiplyer /= speedMultiplier;
                            activated = false;
                        }
                    }
                }
                else
                {
                    if (activated)
                    {
                        move.rotateToGround = rotateToGround;
                        move.speedMultiplyer /= speedMultiplier;
                        activated = false;
                    }
                }
            }
        }
    }
}
