/*
 * Orbits the camera around a center point: each unpaused frame spins CameraCenter about its Y axis
 * at 20 degrees per second, then moves this object to CameraPos and aims it at CameraLook.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour {
    public Transform CameraCenter;
    public Transform CameraPos;
    public Transform CameraLook;
    // Use this for initialization
    void Awake ()
    {
        CameraCenter = GameObject.Find("CameraCenter").transform;
        CameraPos = GameObject.Find("CameraPos").transform;
        CameraLook = GameObject.Find("CameraLook").transform;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Root.Ins.Pouse)
        {
            return;
        }
        CameraCenter.Rotate(0, Time.deltaTime * 20, 0);
        transform.position = CameraPos.position;
        transform.LookAt(CameraLook);
	}
}
