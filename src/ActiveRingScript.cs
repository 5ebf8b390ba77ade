/*
 * Tracks what overlaps a ring trigger and reports hits to the parent game controller. A count of
 * overlapping colliders drives IsColliding, and entering the controller's GameEndTrigger calls
 * GameOver. SetColliderEnabled arms the ring only if it was disarmed beforehand and is overlapping
 * something right now. While armed, OnTriggerStay reports a good hit and makes each overlapped
 * signal glow. Update disarms the ring on the first frame with no overlap.
 */
using UnityEngine;

public class ActiveRingScript : MonoBehaviour {

    public GameControllerScript Parent;
    private int _collisionCount = 0;
    private bool _isEnabled = false;
    private bool _isColliding = false;
    private bool _isDirty = true;

    public bool IsColliding {
        get { return _isColliding; }
    }

    // Update is called once per frame
    void Update () {
        if (_isEnabled && !_isColliding) {
            _isEnabled = false;
        } else if (_isEnabled && _isColliding) {

        }
    }

    public void SetColliderEnabled(bool _enabled) {
        if (_enabled) {
            // _isDirty starts true, so a call with false must come first before a call with true
            // can arm the ring; a true call made while nothing overlaps sets it again.
            if (!_isDirty) {
                if (!_isColliding) {
                    _isDirty = true;
                } else {
                    _isEnabled = _enabled;
                }
            }
        } else {
            _isDirty = false;
            _isEnabled = false;
        }
    }

    void OnTriggerEnter(Collider other) {
        _collisionCount++;
        _isColliding = true;
        if (other.gameObject == Parent.GameEndTrigger.gameObject) {
           Parent.GameOver();
        }
    }

    void OnTriggerExit(Collider other) {
        _collisionCount--;
        // Counting keeps the ring marked as colliding while any of several overlapping colliders
        // is still inside.
        _isColliding = _collisionCount > 0;
    }

    void OnTriggerStay(Collider other) {
        // The signal script sits on the parent of the object that was hit, not on that object.
        BoopBoardSignalScript script = other.gameObject.transform.parent.GetComponent<BoopBoardSignalScript>();
        if (script && _isEnabled) {
            Parent.OnGoodHit();
            script.MakeGlow();
        }
        
    }

}
