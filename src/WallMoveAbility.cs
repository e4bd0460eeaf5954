/*
 * Lets the animal crawl along walls and ceilings. While active it turns off gravity, drives the
 * rigidbody along its own forward axis, and keeps re-aligning the body so its up follows the
 * surface normal found by raycasts. FixedUpdate and Update are overridden empty, so the base
 * versions' per-frame work does not run here. FallOff starts a coroutine that re-enables gravity
 * until a collision reported through AnimalOnCollisionStay ends the fall; the ability adds itself
 * to the animal's collisionCheckers at start to receive those calls.
 */
using System.Collections;
using UnityEngine;

public class WallMoveAbility : MoveAbility
{
    public LayerMask raycastMask;

    public float raycastLength = 1f;

    public float animalRadius = 0.01f;

    public float enduranceDecrease = 1f;

    public float fallOffButtonShowAngle = 45f;

    public GameObject buttonFall;

    private bool falling;

    private Coroutine fallCoroutine;

    private Endurance endurance;

    public override void AbilityStart()
    {
        base.AbilityStart();

        endurance = GetAbility<Endurance>();

        animal.collisionCheckers.Add(this);
    }

    protected override void FixedUpdate()
    {
    }

    protected override void UpdateState()
    {
        base.UpdateState();

        // With gravity off, the constant pull along the body's down axis in Move is what holds the
        // animal to the surface.
        animal.rb.useGravity = !active;
    }

    protected override void Update()
    {
    }

    protected override void Move()
    {
        totalVelocity = animal.transform.forward * moveDirection.z * moveSpeed * speedMultiplyer;

        // While falling, returns before any rotation or velocity write, leaving the rigidbody to
        // gravity.
        if (falling)
        {
            return;
        }

        if (endurance != null)
        {
            // Drain scales with refreshTime, e.g. enduranceDecrease 1 and refreshTime 0.02 remove
            // 0.02 per call.
            endurance.Value -= enduranceDecrease * refreshTime;
        }

        // Vertical
        Ray raycast = new Ray(transform.position, transform.up * -1);
        bool raycastHit = Physics.Raycast(raycast, out RaycastHit raycastHitInfo, raycastLength, raycastMask, QueryTriggerInteraction.Ignore);

        // Horizontal
        Vector3 direction = transform.forward * (moveDirection.z >= 0 ? 1 : -1);
        Ray horizontalRaycast = new Ray(transform.position, direction);
        bool horizontalHit = Physics.Raycast(horizontalRaycast, out RaycastHit hitInfo, raycastLength, raycastMask, QueryTriggerInteraction.Ignore);


        // A surface ahead takes priority over the one below, so the animal turns up a wall it
        // walks into; with neither hit, SideRaycasts searches for the surface it has walked off.
        if (horizontalHit)
        {
            LerpRotate(hitInfo);
        }
        else if (raycastHit)
        {
            LerpRotate(raycastHitInfo);
        }
        else
        {
            SideRaycasts(moveDirection.z >= 0 ? 1 : -1);
        }

        animal.transform.Rotate(Vector3.up * moveDirection.x * rotateSpeed * refreshTime);

        // Subtracts one unit along local up, pressing the body against the surface it is aligned
        // to.
        totalVelocity -= animal.transform.up;

        animal.rb.velocity = totalVelocity;
    }

    void SideRaycasts(float direction)
    {
        RaycastHit hitInfo = new RaycastHit();
        var raycast = new Ray(transform.position, transform.up * -1);
        // Runs only when raycastLength is below 1. Each pass lengthens the ray by 4 × animalRadius
        // (0.04 with the defaults); the inner loop tilts the ray from straight down toward behind
        // the movement in 0.2 steps, e.g. j = 0.6 gives down 0.6 plus back 0.4.
        for (float i = raycastLength; i < 1f && hitInfo.collider == null; i += animalRadius * 4)
        {
            for (float j = 1f; !Physics.Raycast(raycast, out hitInfo, i, raycastMask, QueryTriggerInteraction.Ignore) && j >= 0; j -= 0.2f)
            {
                Debug.DrawRay(raycast.origin, raycast.direction);

                raycast.direction = transform.up * -j + transform.forward * (-direction * (1 - j));
            }
        }

        if (hitInfo.collider != null)
        {
            LerpRotate(hitInfo);
        }
        else
        {
            // As a last resort, a sphere cast of radius 100 along the last tried direction.
            if (Physics.SphereCast(raycast, 100f, out hitInfo, 100, raycastMask))
            {
                LerpRotate(hitInfo);
            }
        }
    }

    private void LerpRotate(RaycastHit raycastHit)
    {
        // Blending at 8 and 12 × deltaTime eases the alignment over several frames; right × normal
        // gives a forward lying in the surface plane.
        Vector3 upDirection = Vector3.Lerp(animal.transform.up, raycastHit.normal, Time.deltaTime * 8);
        Vector3 direction = Vector3.Lerp(transform.forward, Vector3.Cross(transform.right, raycastHit.normal),
            Time.deltaTime * 12);

        animal.transform.LookAt(animal.transform.position + direction, upDirection);

        if (buttonFall == null)
        {
            return;
        }

        float angle = Vector3.Angle(raycastHit.normal, Vector3.up);

        // With the default 45, a vertical wall (90°) shows the fall button and a floor (0°) hides
        // it.
        if (angle > fallOffButtonShowAngle)
        {
            buttonFall.SetActive(true);
        }
        else
        {
            buttonFall.SetActive(false);
        }
    }

    public void FallOff()
    {
        // Ignored while already falling, so only one fall coroutine runs at a time.
        if (!falling)
        {
            fallCoroutine = StartCoroutine(FallCoroutine());
        }
    }

    public override void AnimalOnCollisionStay(Collision col)
    {
        // Any contact ends a fall. Because the coroutine is stopped before its last line runs,
        // gravity is turned back off here.
        falling = false;

        if (fallCoroutine != null)
        {
            StopCoroutine(fallCoroutine);
        }

        animal.rb.useGravity = false;
    }

    IEnumerator FallCoroutine()
    {
        buttonFall.SetActive(false);

        falling = true;

        // Nudges the body 0.1 along its local up, off the surface, before gravity is enabled.
        animal.transform.Translate(new Vector3(0, 0.1f, 0));
        animal.transform.eulerAngles = animal.transform.eulerAngles.Y();

        animal.rb.useGravity = true;
        // Loops once per frame until AnimalOnCollisionStay clears falling.
        while (falling)
        {
            animal.transform.eulerAngles = animal.transform.eulerAngles.YZ();
            yield return 0;
        }

        animal.rb.useGravity = false;
    }
}
