/*
 * Shows a cooldown by draining an overlay image's fill from 1 to 0 over a set duration, then
 * flashing the overlay out and hiding both images. StartCooldown arms the per-frame countdown in
 * Update, which calls EndCooldown when time is up. CleanWidget also ends any cooldown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class CooldownImage : Widget
    {
        public Sprite sprite
        {
            get
            {
                return _mainImage.sprite;
            }

            set
            {
                _mainImage.sprite = value;
            }
        }

        public Image _mainImage;
        public Image _cooldownOverlayImage;
        public float flashDuration;
        
        private float _duration;
        private float _elapsedTime;
        private bool _isEnabled;
        /// <summary>
        /// The overlay color is captured at initialization and restored on each start, because the
        /// end fade lowers its alpha to zero.
        /// </summary>
        private Color _initialOverlayColor;
        private Sequence _endSequence;

        protected override void InitializeWidget()
        {
            _initialOverlayColor = _cooldownOverlayImage.color;
        }

        protected override void CleanWidget()
        {
            EndCooldown();
        }

        public void StartCooldown(float duration)
        {
            // Killing a running end fade stops its final callback from hiding the images of the
            // new cooldown.
            if (_endSequence != null) _endSequence.Kill();
            _isEnabled = true;
            _duration = duration;
            _elapsedTime = 0;
            _cooldownOverlayImage.color = _initialOverlayColor;
            _cooldownOverlayImage.gameObject.SetActive(true);
            _mainImage.enabled = true;
        }

        /// <summary>
        /// Refills the overlay and fades its alpha to zero before hiding both images. A new
        /// cooldown started during the fade stops it.
        /// </summary>
        public void EndCooldown()
        {
            _isEnabled = false;
            Color colorToChange = _initialOverlayColor;
            colorToChange.a = 0;

            // The sequence is stored so that a later StartCooldown can kill it. The overlay is
            // refilled to full so the flash covers the whole image.
            Sequence sequence = _endSequence = DOTween.Sequence();
            _cooldownOverlayImage.fillAmount = 1;
            sequence.Append(_cooldownOverlayImage.DOColor(colorToChange, flashDuration).SetEase(Ease.Flash, 1));
            sequence.AppendCallback(() =>
            {
                _cooldownOverlayImage.gameObject.SetActive(false);
                _mainImage.enabled = false;
            });
        }

        private void Update()
        {
            if (!_isEnabled)
            {
                return;
            }

            _elapsedTime += Time.deltaTime;

            // A duration of zero or less ends on the first frame, before the division below is
            // reached.
            if (_elapsedTime >= _duration)
            {
                EndCooldown();
                return;
            }

            // The fill falls linearly with time, so a duration of 4 and an elapsed time of 1 give
            // 1 - 0.25 = 0.75.
            float normalized = 1 - _elapsedTime / _duration;
            _cooldownOverlayImage.fillAmount = normalized;
        }


    }
}
