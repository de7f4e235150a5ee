using UnityEngine;

public class ZGWindmill_Wing : MonoBehaviour {

    public float spd = 1.0f;

    private Transform _thisTRS;
    void Start()
    {
        _thisTRS = transform;
    }

    // Update is called once per frame
    void Update () {
        // spd is in degrees per second around Z.
        _thisTRS.Rotate(Vector3.forward * Time.deltaTime * spd);
	}
}
