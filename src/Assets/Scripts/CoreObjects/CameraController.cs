/*
 * Keeps a smoothed camera position that follows a target, and shows it with optional shake.
 * GCFixedUpdate eases the stored cameraPosition toward the target, applies the axis locks and
 * pushes it 20 units back on z. FixedUpdate then writes that position to the transform, adding
 * random shake while _GC.cameraShake is positive.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    [HideInInspector]
	public Transform target;
    public float lerpSpeed;
    private Vector3 cameraPosition;
    bool cameraLockX = false;
    bool cameraLockY = false;
    private _GC _GC;

    // Use this for initialization
    void Start () {
        _GC = _GC.instance;
        cameraPosition = transform.position;
    }

    void FixedUpdate () {
        if (_GC.cameraShake > 0) {
            transform.position = cameraPosition + new Vector3 (Random.Range(-_GC.cameraShake, _GC.cameraShake), Random.Range(-_GC.cameraShake, _GC.cameraShake), 0);
            // Shake decays by 0.02 per fixed step, so a value of 0.1 lasts five steps.
            _GC.cameraShake -= 0.02f;
        } else {
            transform.position = cameraPosition;
        }
    }

    public void GCFixedUpdate(){
        if(target){
            // Vector2.Lerp drops z, and the back offset below then restores z to -20. With
            // lerpSpeed 5 and deltaTime 0.02, each step closes 10% of the gap.
            cameraPosition = Vector2.Lerp(cameraPosition, target.position, lerpSpeed * Time.deltaTime);
            if(cameraLockX){
                cameraPosition = new Vector2(0, cameraPosition.y);
            }
            if(cameraLockY){
                cameraPosition = new Vector2(cameraPosition.x, 0);
            }
            cameraPosition += Vector3.back*20;
        }
    }

    public void snapToPosition(Vector3 v){
        cameraPosition = v + Vector3.back*20;
    }

    public void updateCameraLocks(bool lockX, bool lockY){
        cameraLockX = lockX;
        cameraLockY = lockY;
    }

    public void setOrigin(){
    }
}
