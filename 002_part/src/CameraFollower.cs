/*
 * Each frame moves this object toward the target position plus Offset, covering a share of the
 * remaining gap that grows with frame time.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour {
    public GameObject Target;
    public Vector3 Offset;

    void Start () {
    }
    
    void Update () {
        if (Target) {
            transform.position = Vector3.Lerp(transform.position, Target.transform.position + Offset, Time.deltaTime*10.0f); 	
        }
    }
}
