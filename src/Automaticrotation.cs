using UnityEngine;

public class Automaticrotation : MonoBehaviour {
  // Use this for initialization
  void Start() {
  }

  // Update is called once per frame
  void Update() {
    // Spins about world up at 40 degrees per second at any frame rate.
    transform.Rotate(Vector3.up, Time.deltaTime * 40, Space.World);
  }
}
