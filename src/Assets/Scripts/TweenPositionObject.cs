/*
 * Shakes a UI element while it is enabled by looping a two-step DOTween sequence between its
 * starting anchored position and a diagonal offset.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Tween position object.
/// </summary>
public class TweenPositionObject : MonoBehaviour
{
    private Sequence _sequence;
    private RectTransform _rect;
    private Vector2 _originalPosition;
    public bool Reverse;
    public float ShakePeriod = 0.2f;
    public float ShakeAmplitude = 2.0f;

    public void Awake()
    {
        _rect = GetComponent<RectTransform>();
        _originalPosition = _rect.anchoredPosition;
    }

    public void OnEnable()
    {
        if(_sequence == null)
        {
            _rect.anchoredPosition = _originalPosition;
            _sequence = DG.Tweening.DOTween.Sequence();

            // With amplitude 2 and start (10, 20), the first step goes to (12, 18) if Reverse is
            // set or (8, 18) otherwise, then back. At the defaults one cycle takes 0.4 s and loops
            // until the sequence is killed.
            if(Reverse)
                _sequence.Append(_rect.DOAnchorPos(new Vector2(_originalPosition.x + ShakeAmplitude, _originalPosition.y - ShakeAmplitude), ShakePeriod).SetEase(Ease.Linear));
            else
                _sequence.Append(_rect.DOAnchorPos(new Vector2(_originalPosition.x - ShakeAmplitude, _originalPosition.y - ShakeAmplitude), ShakePeriod).SetEase(Ease.Linear));
               
            _sequence.Append(_rect.DOAnchorPos(new Vector2(_originalPosition.x, _originalPosition.y), ShakePeriod).SetEase(Ease.Linear));
            
            _sequence.SetLoops(-1);
            _sequence.Play();
        }
    }

    public void OnDisable()
    {
        if (_sequence != null)
        {
            // Killing without completing leaves the element mid-shake; nulling the field makes the
            // next OnEnable reset the position and rebuild the sequence.
            _sequence.Kill(false);
            _sequence = null;
        }

    }
}
