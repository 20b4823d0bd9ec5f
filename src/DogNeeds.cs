using UnityEngine;

/// <summary>
/// Holds the dog's needs on a 0-100 scale, drains them every frame, derives health from them and
/// scales the UI bars to match.
/// </summary>
public class DogNeeds : MonoBehaviour
{
    // Health and needs
    public float overallHealth = 100f;
    public float hunger = 100f;
    public float thirst = 100f;
    public float tiredness = 100f;
    /// <summary>
    /// Drains fastest of all needs, at 0.2 per second, so it falls from 100 to 50 in 250 seconds.
    /// </summary>
    public float needShit = 100f;

    // Thresholds for actions
    public float hungerThreshold = 20f;
    public float thirstThreshold = 20f;
    public float sleepThreshold = 20f;

    // UI bars
    public RectTransform healthBar;
    public RectTransform hungerBar;
    public RectTransform thirstBar;
    public RectTransform tirednessBar;
    public RectTransform shitBar;

    // Reference to another script for interaction
    public Interactions interactions;
    private DogMovement dogMovement;

    private void Start()
    {
        // Set the pivot of each bar's RectTransform to the left for proper scaling
        SetPivotToLeft(healthBar);
        SetPivotToLeft(hungerBar);
        SetPivotToLeft(thirstBar);
        SetPivotToLeft(tirednessBar);
        SetPivotToLeft(shitBar);

        // Initialize references
        dogMovement = GetComponent<DogMovement>();
        if (interactions == null)
        {
            Debug.LogError("Interactions component is missing or not assigned.");
        }

        UpdateUI(); // Initial UI update
    }

    private void Update()
    {
        // Update needs over time
        UpdateNeeds(Time.deltaTime);

        // Calculate overall health based on needs
        UpdateHealth();

        // Update UI bars
        UpdateUI();
    }

    private void UpdateNeeds(float deltaTime)
    {
        // Decrease needs over time
        hunger -= deltaTime * 0.1f;
        thirst -= deltaTime * 0.15f;
        tiredness -= deltaTime * 0.05f;
        needShit -= deltaTime * 0.2f;

        // Clamp values to a range of 0-100
        hunger = Mathf.Clamp(hunger, 0, 100);
        thirst = Mathf.Clamp(thirst, 0, 100);
        tiredness = Mathf.Clamp(tiredness, 0, 100);
        needShit = Mathf.Clamp(needShit, 0, 100);
    }

    private void UpdateHealth()
    {
        // Start from full health
        overallHealth = 100f;

        // Penalize health for low needs
        if (hunger < 50f) overallHealth -= (50f - hunger) * 0.5f;
        if (thirst < 50f) overallHealth -= (50f - thirst) * 0.7f;
        if (tiredness < 50f) overallHealth -= (50f - tiredness) * 0.3f;
        if (needShit < 50f) overallHealth -= (50f - needShit) * 0.4f;

        // Clamp health to 0-100
        overallHealth = Mathf.Clamp(overallHealth, 0, 100);
    }

    private void UpdateUI()
    {
        // Update each bar's size based on its corresponding need value
        UpdateBar(healthBar, overallHealth);
        UpdateBar(hungerBar, hunger);
        UpdateBar(thirstBar, thirst);
        UpdateBar(tirednessBar, tiredness);
        UpdateBar(shitBar, needShit);
    }

    /// <summary>
    /// The value is assumed to be 0-100, so 50 gives half width. The bars must be assigned, or this
    /// throws.
    /// </summary>
    private void UpdateBar(RectTransform bar, float value)
    {
        // Scale the bar based on the value (0-100)
        bar.localScale = new Vector3(value / 100, 1, 1);
    }

    private void SetPivotToLeft(RectTransform rectTransform)
    {
        // Set the pivot to the left for proper horizontal scaling
        rectTransform.pivot = new Vector2(0, 0.5f);
    }
}
