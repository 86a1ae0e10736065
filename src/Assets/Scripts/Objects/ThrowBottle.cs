/*
 * Throws the bottle on a tap and judges where it lands. OnMouseDown pushes the bottle up, spins it
 * and marks it thrown. Update then waits until the thrown body sleeps. It adds to the score on an
 * upright landing, otherwise resets it, and puts the bottle back at its start position and
 * rotation. BoxPanelOpen blocks taps while a panel is open.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class ThrowBottle : MonoBehaviour
{
    [SerializeField] private ScoreManager _scoreManager;
    [SerializeField] private float _baseForce = 3000f;
    [SerializeField] private float _baseTorque = 800f;

    private Rigidbody2D _rigidbody;
    private Vector3 _startPosition;
    private bool _bIsThrown;
    private bool _bIsPanelOpen;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _startPosition = transform.position;
    }

    private void Update()
    {
        // The landing is judged only once the thrown body sleeps.
        if (!_bIsThrown || !_rigidbody.IsSleeping()) return;

        _bIsThrown = false;
        float angle = transform.rotation.eulerAngles.z;
        // Upright means within 10 degrees either way, for example 355 or 10.
        if (angle <= 10f || angle >= 350f)
        {
            _scoreManager.AddScore();
            SoundsManager.Instance.PlayWin();
            GifsController.Instance.PlayGif();
        }
        else
        {
            _scoreManager.ResetScore();
        }

        transform.position = _startPosition;
        transform.rotation = Quaternion.identity;
    }

    private void OnMouseDown()
    {
        if (_bIsThrown || _bIsPanelOpen) return;

        PlayerPrefsData.BottleData data = PlayerPrefsData.GetBottleData();
        // A saved force or torque above 0 is used in place of the serialized one, which is 3000
        // for the force.
        _rigidbody.AddForce(Vector2.up * (data.BaseForce > 0 ? data.BaseForce : _baseForce));
        _rigidbody.AddTorque(data.BaseTorque > 0 ? data.BaseTorque : _baseTorque);
        _bIsThrown = true;

        SoundsManager.Instance.PlayThrow();
        PlayerPrefsData.SaveThrows(1);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        SoundsManager.Instance.PlayHit();
    }

    public void BoxPanelOpen(bool open)
    {
        _bIsPanelOpen = open;
    }
}
