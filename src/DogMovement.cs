using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the dog in a loop: it serves its lowest-priority-ordered need or wanders, then pauses.
/// </summary>
public class DogMovement : MonoBehaviour
{
    // Movement variables
    public float moveSpeed = 5f;
    /// <summary>
    /// Pause in seconds after each trip or replenish before choosing the next action.
    /// </summary>
    public float timeBetweenMoves = 3f;
    public float movementTolerance = 0.1f;

    // Reference to DogNeeds
    private DogNeeds dogNeeds;

    // Need thresholds and decay rates
    public float minEnergyThreshold = 20f;
    public float energyDecreaseRate = 10f;
    public float hungerDecreaseRate = 5f;
    public float thirstDecreaseRate = 5f;

    // Food, sleep, and thirst sources
    public Transform foodSource;
    public Transform sleepSource;
    public Transform thirstSource;

    // Movement area (BoxCollider2D)
    public BoxCollider2D movementArea;
    private Vector2 targetPosition;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        // Initialize references
        dogNeeds = GetComponent<DogNeeds>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (dogNeeds == null)
        {
            Debug.LogError("DogNeeds component is missing from this GameObject.");
        }

        if (movementArea == null)
        {
            Debug.LogError("MovementArea (BoxCollider2D) is not assigned.");
        }

        // The loop never ends, so it runs for the object's lifetime; it needs dogNeeds and the
        // source transforms to be set, or it throws on first use.
        StartCoroutine(WanderAndManageNeeds());
    }

    private IEnumerator WanderAndManageNeeds()
    {
        // Needs are checked in fixed priority: tiredness, then hunger, then thirst. Only one need
        // is served per cycle.
        while (true)
        {
            // Check needs in order of priority
            if (dogNeeds.tiredness < minEnergyThreshold)
            {
                // Go to sleep source to replenish energy and wait
                yield return StartCoroutine(MoveToTargetAndReplenish(sleepSource.position, () => dogNeeds.tiredness, v => dogNeeds.tiredness = v));
            }
            else if (dogNeeds.hunger < dogNeeds.hungerThreshold)
            {
                // Go to food source and wait to eat
                yield return StartCoroutine(MoveToTargetAndReplenish(foodSource.position, () => dogNeeds.hunger, v => dogNeeds.hunger = v));
            }
            else if (dogNeeds.thirst < dogNeeds.thirstThreshold)
            {
                // Go to thirst source and wait to drink
                yield return StartCoroutine(MoveToTargetAndReplenish(thirstSource.position, () => dogNeeds.thirst, v => dogNeeds.thirst = v));
            }
            else
            {
                // Wander randomly if no urgent needs
                targetPosition = GetValidRandomTilePosition();
                yield return StartCoroutine(MoveToTarget(targetPosition));
            }

            // Wait before next movement cycle
            yield return new WaitForSeconds(timeBetweenMoves);
        }
    }

    private IEnumerator MoveToTarget(Vector2 target)
    {
        // Stopping within movementTolerance avoids overshooting; the final snap below then places
        // the dog exactly on target.
        while (Vector2.Distance(transform.position, target) > movementTolerance)
        {
            // Move the dog towards the target position
            transform.position = Vector2.MoveTowards(transform.position, target, moveSpeed * Time.deltaTime);

            // Flip sprite to face movement direction
            Vector2 direction = (target - (Vector2)transform.position).normalized;
            if (spriteRenderer != null)
            {
                // At the target the direction is zero, so x is not negative and the sprite faces
                // right.
                spriteRenderer.flipX = direction.x < 0; // Flip based on horizontal direction
            }

            // Update needs during movement
            dogNeeds.tiredness -= energyDecreaseRate * Time.deltaTime;
            dogNeeds.tiredness = Mathf.Clamp(dogNeeds.tiredness, 0f, 100f);

            // Running out of energy mid-walk ends the trip here; the dog rests in place and does
            // not continue to the target.
            if (dogNeeds.tiredness <= 0)
            {
                // Rest in place if energy is fully depleted
                yield return StartCoroutine(ReplenishEnergy());
                // After resting, the trip is abandoned; the outer loop picks a new action next
                // cycle.
                yield break;
            }

            dogNeeds.hunger -= hungerDecreaseRate * Time.deltaTime;
            dogNeeds.hunger = Mathf.Clamp(dogNeeds.hunger, 0f, 100f);

            dogNeeds.thirst -= thirstDecreaseRate * Time.deltaTime;
            dogNeeds.thirst = Mathf.Clamp(dogNeeds.thirst, 0f, 100f);

            yield return null; // Wait until the next frame
        }

        // Ensure precise positioning at the target
        transform.position = target;
    }

    private IEnumerator MoveToTargetAndReplenish(Vector2 target, System.Func<float> getNeed, System.Action<float> setNeed)
    {
        // Replenishing only starts after arriving, unless the walk was cut short by exhaustion.
        yield return StartCoroutine(MoveToTarget(target));

        // Replenish the specific need over time
        while (getNeed() < 100f)
        {
            // Adds 10 per second with no clamp, so the final value can slightly exceed 100. From
            // 20 it takes about 8 seconds to refill.
            setNeed(getNeed() + 10f * Time.deltaTime);
            yield return null;
        }
    }

    private IEnumerator ReplenishEnergy()
    {
        // Replenish energy over time
        while (dogNeeds.tiredness < 100f)
        {
            dogNeeds.tiredness += 20f * Time.deltaTime;
            dogNeeds.tiredness = Mathf.Clamp(dogNeeds.tiredness, 0f, 100f);

            // Rest stops once energy reaches minEnergyThreshold, not at 100, so the loop condition
            // rarely decides the exit. At 20 per second from 0, that takes one second.
            if (dogNeeds.tiredness >= minEnergyThreshold)
            {
                yield break; // Exit and resume normal behavior
            }

            yield return null; // Wait until the next frame
        }
    }

    /// <summary>
    /// Picks any point in the area's bounding box; it does not check the tile type there.
    /// </summary>
    private Vector2 GetValidRandomTilePosition()
    {
        // Get random position within the movement area bounds
        var bounds = movementArea.bounds;
        float randomX = Random.Range(bounds.min.x, bounds.max.x);
        float randomY = Random.Range(bounds.min.y, bounds.max.y);

        return new Vector2(randomX, randomY);
    }
}
