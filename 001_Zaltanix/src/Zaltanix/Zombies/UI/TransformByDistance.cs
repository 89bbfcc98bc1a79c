/*
 * While enabled, scales and fades a UI element by how far it has moved from the position Enable
 * recorded; past threshold it hides itself and shows finalObject in its place. Disable restores
 * scale, alpha and position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zaltanix.Zombies.UI {
/// <summary>
	/// Adjusts scaling and alpha depending on the distance moved from the origin.
	/// </summary>
	[RequireComponent(typeof(CanvasGroup))]
	public class TransformByDistance : MonoBehaviour {

	public float threshold;
    public AnimationCurve byDistanceCurve;
    public Vector3 finalScale;
	public float finalAlpha;
    public GameObject finalObject;

    private Vector3 _originPosition;
	private bool _isEnabled;
	private float _distance;
	private float _alpha;
	private Vector3 _scale;
	private CanvasGroup _canvasGroup;
	private bool _isTransformed;

	public void Enable() {
		_isEnabled = true;

		_originPosition = transform.position;
		_canvasGroup = GetComponent<CanvasGroup>();
	}

	public void Disable() {
		_isEnabled = false;

		transform.localScale = Vector3.one;
		// Relies on the CanvasGroup fetched in Enable, so Enable must run first.
		_canvasGroup.alpha = 1;
        finalObject.SetActive(false);
		_isTransformed = false;

        transform.position = _originPosition;
	}

	void Update() {
		if(!_isEnabled)
			return;

		if(!_isTransformed) {
			_distance = Vector3.Distance(transform.position, _originPosition);
			// Fraction of threshold travelled; Lerp clamps it, so 1.5 still gives exactly
			// finalScale and finalAlpha.
			_alpha = _distance / threshold;

			_scale = Vector3.Lerp(Vector3.one, finalScale, _alpha);
			_canvasGroup.alpha = Mathf.Lerp(1, finalAlpha, _alpha);

			transform.localScale = _scale;
		}

		// Once transformed, _distance is no longer updated, so this branch repeats every frame.
		if(_distance > threshold) {
			_canvasGroup.alpha = 0;
            finalObject.SetActive(true);
            finalObject.transform.position = transform.position;
			_isTransformed = true;
		}
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(Application.isPlaying ? _originPosition : transform.position, threshold);
	}
}
}
