/*
 * Counts a coin total up from zero over a set duration, hiding the container when there are no
 * coins. Initialize sets the target and either starts a per-frame coroutine or writes the final
 * value at once when the duration is not positive.
 */
using System.Collections;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;

public class sb_ResultsCoinView : View
{
    [SerializeField]
    private GameObject _Container;

    [SerializeField]
    private OverdriveText _CoinText;

    private float _currentCount;

    private float _targetCount;

    [SerializeField]
    private float _AnimationDurationInSeconds = 3f;

    public void Initialize(uint coins)
    {
        // The container is hidden for zero coins, but the count still runs; with a target of 0 the
        // loop exits at once and the text is left unchanged.
        _Container.gameObject.SetActive(coins != 0);

        _currentCount = 0;
        _targetCount = coins;
        if (_AnimationDurationInSeconds > 0f)
        {
            StartCoroutine(UpdateCount());
        }
        else
        {
            // A non-positive duration would divide by zero in the step, so the total is written
            // directly.
            _CoinText.text = coins.ToString();
        }
    }

    private IEnumerator UpdateCount()
    {
        while (_currentCount < _targetCount)
        {
            // The step is sized to reach the target in about the set duration: 300 coins over 3 s
            // at 0.016 s per frame adds 1.6 per frame. MoveTowards never overshoots, so the last
            // frame lands exactly on 300.
            _currentCount = UnityEngine.Mathf.MoveTowards(_currentCount, _targetCount, _targetCount * UnityEngine.Time.smoothDeltaTime / _AnimationDurationInSeconds);
            _CoinText.text = ((int)_currentCount).ToString();
            yield return null;
        }
    }
}
