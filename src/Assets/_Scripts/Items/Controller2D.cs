using UnityEngine;

/// <summary>
/// Raycast collision for a box collider. objectMove takes the intended displacement, clips it
/// against blocking blocks, then translates.
/// </summary>
public class Controller2D
{

    #region Struct Definitions 

    /// <summary>
    /// Reset at the start of every objectMove, so it only describes contacts from the latest move.
    /// </summary>
    public struct CollisionInfo
    {
        public bool above, below, left, right;

        public Transform objectAbove, objectBelow, objectLeft, objectRight;

        public void reset()
        {
            above = below = left = right = false;
            objectAbove = objectBelow = objectLeft = objectRight = null;
        }
    }

    struct RaycastCorners
    {
        public Vector2 topLeft, topRight;
        public Vector2 botLeft, botRight;
    }
    #endregion Struct

    #region Fields
    /// <summary>
    /// Rays start this far inside the collider so a box resting flush against a wall still gets
    /// hits.
    /// </summary>
    private readonly float skinWidth = 0.02f;

    /// <summary>
    /// Must be at least 2, since calculateRaySpacing divides by count minus 1.
    /// </summary>
    private int horizRayCount = 3,
                vertRayCount = 3;

    private float horizRaySpacing,
                  vertRaySpacing;

    private Bounds objectBounds;
    private readonly BoxCollider2D objectCollider;
    private readonly LayerMask collisionMask;
    private RaycastCorners rayCorners;
    public CollisionInfo collisionInfo;
    #endregion Fields

    #region Initialize

    public Controller2D(BoxCollider2D _collider, LayerMask _mask)
    {
        objectCollider = _collider;
        collisionMask = _mask;
    }
    #endregion Initialize

    #region Main Class Methods

    // Determines if object is colliding with an object
    // If there is a collision, move to either the contact point or based on calculated Velocity
    public void objectMove(Transform transform, Vector3 velocity)
    {

        // Ensure bounds and raycast corners are up to date
        if (objectBounds != objectCollider.bounds)
        {
            // Bounds are shrunk only while corners and spacing are computed, then restored, so
            // next call's comparison with the collider's bounds matches again. Expand changes
            // total size, so each side moves in by 0.01.
            objectBounds = objectCollider.bounds;
            objectBounds.Expand(-skinWidth);
            calculateRaySpacing();
            updateRaycastCorners();
            objectBounds.Expand(skinWidth);
        }

        collisionInfo.reset();

        // Detect vertical and horizontal collisions 3 times (3 rays cast) if velocity threshold passed
        if (Mathf.Abs(velocity.x) > 0.001f)
        {
            // Horizontal must run first: vertical rays are shifted by the already clipped
            // velocity.x.
            horizontalCollisions(ref velocity);
        }

        if (Mathf.Abs(velocity.y) > 0.001f)
        {
            verticalCollisions(ref velocity);
        }

        // Move object bounds by set distance (velocity)
        transform.Translate(velocity);
    }

    // Detect horizontal collisions based on raycast given and move to collision if detected
    private void horizontalCollisions(ref Vector3 velocity)
    {
        float directionX = Mathf.Sign(velocity.x);

        // Covers the move plus the skin; e.g. velocity.x of 0.1 gives 0.12.
        float rayLength = Mathf.Abs(velocity.x) + skinWidth;


        // Raycast in the direction of movement, check for collision
        for (int i = 0; i < horizRayCount; i++)
        {
            // Start raycast from bounds corner
            Vector2 rayOrigin = directionX == 1 ? rayCorners.botRight : rayCorners.botLeft;

            // Shift raycast by an increasing amount
            rayOrigin += Vector2.up * (i * horizRaySpacing);
            RaycastHit2D rayInfo = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, collisionMask);

            // Check if RayInfo returns true (some boolean logic in Unity)
            if (rayInfo)
            {
                // Assumes the mover has a PlayerController and every block on collisionMask has a
                // HazardBlock.
                var playerController = objectCollider.GetComponent<PlayerController>();
                var collisionEdge = directionX == 1 ? playerController.edgeColors.right :
                                                      playerController.edgeColors.left;
                var hazardBlock = rayInfo.transform.GetComponent<HazardBlock>();
                // Gray and black always block; any other color blocks only when it matches the
                // player's edge color on that side.
                var colliderColor = hazardBlock.hazardColorString;

                // Right here we will put some logic for if the colliders we hit are equal to our current player/wormhole color
                if (colliderColor == "gray" || colliderColor == "black" || colliderColor == collisionEdge)
                {
                    // Update rayLength for lowest value available amongst the rays
                    rayLength = rayInfo.distance;

                    // If distance is too small, don't move player into wall
                    if (rayInfo.distance < skinWidth)
                    {
                        // A hit closer than the skin would give a backwards step, so the move is
                        // clamped to zero.
                        velocity.x = 0;
                    }
                    else
                    {
                        // If distance is valid, move player to distance by adjusting velocity
                        velocity.x = (rayInfo.distance - skinWidth) * directionX;
                    }

                    // Any blocking hit marks the block touched; the burst plays only on an
                    // edge-color match.
                    hazardBlock.playerTouching = true;
                    if (colliderColor == collisionEdge)
                    {
                        hazardBlock.StartCoroutine("platformParticleBurst");
                    }

                    // A black block never replaces a non-black one already recorded on this side;
                    // a non-black hit always replaces.
                    if (directionX == 1)
                    {
                        // If our collider is black and the collisionInfo has a objectRight character, we can't overwrite it with a gray block
                        if (colliderColor != "black" || collisionInfo.objectRight == null)
                        {
                            collisionInfo.objectRight = rayInfo.transform;
                            collisionInfo.right = true;
                        }
                        else if (collisionInfo.objectRight.GetComponent<HazardBlock>().hazardColorString == "black")
                        {
                            collisionInfo.objectRight = rayInfo.transform;
                            collisionInfo.right = true;
                        }
                    }
                    else
                    {
                        // Same idea as above for left collider
                        if (colliderColor != "black" || collisionInfo.objectLeft == null)
                        {
                            collisionInfo.objectLeft = rayInfo.transform;
                            collisionInfo.left = true;
                        }
                        else if (collisionInfo.objectLeft.GetComponent<HazardBlock>().hazardColorString == "black")
                        {
                            collisionInfo.objectLeft = rayInfo.transform;
                            collisionInfo.left = true;
                        }
                    }
                }
                else
                {
                    // A non-matching block lets the player through: velocity is untouched and the
                    // block's removeCollider is started by name with argument 1.
                    hazardBlock.StartCoroutine("removeCollider", 1);
                }
                
                
            }
        }
    }

    // Same idea as horizontalCollisions but applied to vertical bound
    private void verticalCollisions(ref Vector3 velocity)
    {

        float directionY = Mathf.Sign(velocity.y);
        float rayLength = Mathf.Abs(velocity.y) + skinWidth;
        bool touchingLeft = false, touchingRight = false, touchingMid = false;
        float movePlatformVelocity = 0f;
        string edgeType = "gray";

        for (int i = 0; i < vertRayCount; i++)
        {
            Vector2 rayOrigin = directionY == 1 ? rayCorners.topLeft : rayCorners.botLeft;
            // Adding velocity.x casts from where the box will be after the horizontal step.
            rayOrigin += Vector2.right * (i * vertRaySpacing + velocity.x);
            RaycastHit2D rayInfo = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, collisionMask);

            if (rayInfo)
            {
                var playerController = objectCollider.GetComponent<PlayerController>();
                var collisionEdge = directionY == 1 ? playerController.edgeColors.top :
                                                      playerController.edgeColors.bottom;
                var hazardBlock = rayInfo.transform.GetComponent<HazardBlock>();
                edgeType = hazardBlock.hazardColorString;
                if (edgeType == "gray" || edgeType == "black" || edgeType == collisionEdge)
                {
                    // Distance 0 means the ray started inside the block, so this path handles
                    // overlap rather than landing.
                    if (rayInfo.distance == 0)
                    {

                        // Extended logic for the platform problem
                        // Check if collision is left or right quadrant and if the object below is the same color/tag
                        if (i == 0)
                        {
                            // The first ray is the left edge and the last the right; they only
                            // flag overlap with gray. Black on any overlapping ray kills the
                            // player.
                            if (edgeType == "gray")
                            {
                                touchingLeft = true;
                            }
                            if (edgeType == "black")
                            {
                                objectCollider.GetComponent<PlayerController>().playerDie();
                            }
                        }
                        else if (i == vertRayCount - 1)
                        {
                            if (edgeType == "gray")
                            {
                                touchingRight = true;
                            }
                            if (edgeType == "black")
                            {
                                objectCollider.GetComponent<PlayerController>().playerDie();
                            }
                        }
                        // Extended logic ends
                        // if middle
                        else
                        {
                            // Capping rayLength at the skin makes velocity.y come out 0 below.
                            touchingMid = true;
                            rayLength = skinWidth;
                            collisionInfo.objectBelow = rayInfo.transform;
                            collisionInfo.below = true;
                            // Extended logic for the moving platform problem
                            if (directionY != 1 && hazardBlock.isMoving && hazardBlock.currentVelocity.y > 0)
                            {
                                // Only an upward-moving platform under a downward move is
                                // recorded, so its speed can be added back and the player rides up
                                // with it.
                                movePlatformVelocity = hazardBlock.currentVelocity.y;
                            }

                            if (edgeType == "black")
                            {
                                objectCollider.GetComponent<PlayerController>().playerDie();
                            }
    
                        }
                    }
                    // If the raycast collides with a block but doesn't start in that block
                    else
                    {
                        // Update raylength for lowest value amongst the rays
                        rayLength = rayInfo.distance;
                        // Same rule as the horizontal pass: black never replaces a recorded
                        // non-black block.
                        if (directionY == 1)
                        {
                            // If our collider is black and the collisionInfo has a objectRight character, we can't overwrite it with a gray block
                            if (edgeType != "black" || collisionInfo.objectAbove == null)
                            {
                                collisionInfo.objectAbove = rayInfo.transform;
                                collisionInfo.above = true;
                            }
                            else if (collisionInfo.objectAbove.GetComponent<HazardBlock>().hazardColorString == "black")
                            {
                                collisionInfo.objectAbove = rayInfo.transform;                              
                                collisionInfo.above = true;
                            }
                        }
                        else
                        {
                            // Same idea as above applied to the lowest collider
                            if (edgeType != "black" || collisionInfo.objectBelow == null)
                            {
                                collisionInfo.objectBelow = rayInfo.transform;
                                collisionInfo.below = true;
                            }
                            else if (collisionInfo.objectBelow.GetComponent<HazardBlock>().hazardColorString == "black")
                            {
                                collisionInfo.objectBelow = rayInfo.transform;
                                collisionInfo.below = true;
                            }
                        }
                    }
                    
                    // Runs for every blocking hit. Each hit shortens later rays, so the shortest
                    // distance wins; outer overlaps leave rayLength unchanged and so give back the
                    // original velocity.y.
                    velocity.y = (rayLength - skinWidth) * directionY;
                    hazardBlock.playerTouching = true;
                    if (edgeType == collisionEdge)
                    {
                        hazardBlock.StartCoroutine("platformParticleBurst");
                    }
                }
                else 
                {
                    // Otherwise the non-matching block is ignored and velocity.y is untouched.
                    if (hazardBlock.blockAlpha.a == 0.5f)
                        hazardBlock.StartCoroutine("removeCollider", 1);
                }
            }
        }

        /* Extended logic uses the movePlatformVelocity if the player was on top of
         * a moving platform. This must be either 0 or a positive number to account
         * for the platform moving up when the player is on it. */

        if (touchingMid) // If we detected middle/solid collison
        {
            // Captured before the fallback below reuses movePlatformVelocity to hold a distance.
            bool onMovingPlatform = movePlatformVelocity != 0;
            // Check if we detected that the player was on top of a moving platform
            if (movePlatformVelocity == 0)
            {
                // Here we check if anything is capable of holding the player up with a new raycast
                RaycastHit2D[] rayInfo2 = Physics2D.RaycastAll(objectCollider.transform.position, Vector2.down, 0.5f, collisionMask);
                // Fallback: the first block within 0.5 below the pivot that is gray or over 0.6
                // opaque supplies its distance.
                foreach (var ray in rayInfo2)
                {
                    var hazardBlock = ray.transform.GetComponent<HazardBlock>();
                    if (hazardBlock.blockAlpha.a > 0.6f || hazardBlock.hazardColorString == "gray")
                    {
                        movePlatformVelocity = ray.distance;
                        break;
                    }
                }
            }

            // We move the player up slightly to avoid glitching inside a platform
            if (movePlatformVelocity != 0)
            {
                Debug.Log("Correcting player stuck in solid wall.");
                // Riding adds the platform speed; when stuck, lift by 0.52 minus the found
                // distance, e.g. a block 0.3 below lifts 0.22. A found distance of 0 counts as
                // none.
                velocity.y += onMovingPlatform ? movePlatformVelocity : 0.52f - movePlatformVelocity;
            }
        }
        else // Player not on middle collider, check if right and left are touching
        {

            if (touchingLeft)
            {
                velocity.y += movePlatformVelocity;
                // Push out of a wall within 1 so the pivot ends 0.5 from it; a wall 0.3 away moves
                // the player right by 0.2.
                RaycastHit2D rayInfo2 = Physics2D.Raycast(objectCollider.transform.position, Vector2.left, 1f, collisionMask);
                if (rayInfo2)
                    velocity.x += 0.5f - rayInfo2.distance;
            }
            else if (touchingRight)
            {
                velocity.y += movePlatformVelocity;
                // Mirror of the left case: a wall 0.3 to the right moves the player left by 0.2.
                RaycastHit2D rayInfo2 = Physics2D.Raycast(objectCollider.transform.position, Vector2.right, 1f, collisionMask);
                if (rayInfo2)
                    velocity.x -= 0.5f - rayInfo2.distance;
            }
        }
    }

    // Function to reset the raycast corners to the newly expanded bounds
    private void updateRaycastCorners()
    {
        rayCorners.topLeft = new Vector2(objectBounds.min.x, objectBounds.max.y);
        rayCorners.topRight = new Vector2(objectBounds.max.x, objectBounds.max.y);
        rayCorners.botLeft = new Vector2(objectBounds.min.x, objectBounds.min.y);
        rayCorners.botRight = new Vector2(objectBounds.max.x, objectBounds.min.y);

    }

    // Calculates the raycast spacing on all 4 corners of the bounds
    private void calculateRaySpacing()
    {
        // With 3 rays, spacing is half the shrunk size, so rays sit at both edges and the centre.
        horizRaySpacing = objectBounds.size.y / (horizRayCount - 1);
        vertRaySpacing = objectBounds.size.x / (vertRayCount - 1);
    }
    #endregion
}
