using UnityEngine;

/// <summary>
/// Drives a health bar animation by scrubbing a single state instead of playing it.
/// </summary>
public class AnimatedHealthBarFillComponent : MonoBehaviour {

    public float FillAmount;

    [SerializeField]
    private Animator _HealthBarAnimator;

    private const string ANIMATOR_FILL_STATE_NAME = "Fill";

    /// <summary>
    /// Clamped so values outside 0..1 still map to a valid normalized time.
    /// </summary>
    private void Update() {
        FillAmount = Mathf.Clamp01( FillAmount );

        // Complement the given fill percent so that when we fill the bar visually
        // we clear the animation completely
        float complementFillPercent = 1.0f - FillAmount;
        // Example: FillAmount 0.25 plays "Fill" at normalized time 0.75; speed 0 then holds that
        // frame.
        _HealthBarAnimator.Play( ANIMATOR_FILL_STATE_NAME, 0, complementFillPercent );
        _HealthBarAnimator.speed = 0;
    }
}
