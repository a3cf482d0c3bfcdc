using UnityEngine;
using System.Collections;

/// <summary>
/// Moves along an arc from from to to over one second, then destroys itself.
/// </summary>
public class TransformRunCurve : MonoBehaviour {
	public Transform from;
	public Transform to;
	public float mF1 = 0f;
	public float mF2 = 0f;
	private float elapsed = 0f;
	private bool isStarted = false;
	// Use this for initialization
	void Start () {
		isStarted = true;
	}
	// Update is called once per frame
	void Update () {
		if (isStarted) {
			elapsed += Time.deltaTime;
			Vector3 center = (from.position + to.position) * 0.5F;
			// Shifting the arc's center by mF2 on x and mF1 on y bends the path; zero gives a
			// straight-line slerp.
			center -= new Vector3 (mF2, mF1, 0); 
			Vector3 riseRelCenter = from.position - center;
			Vector3 setRelCenter = to.position - center;
			// elapsed above 1 is clamped by Slerp, so after one second the object rests exactly at
			// to.
			transform.position = Vector3.Slerp (riseRelCenter, setRelCenter, elapsed);
			transform.position += center;
			// Exact equality works because the final slerp lands on setRelCenter; it keeps
			// starting a coroutine every frame until the object is destroyed.
			if (this.transform.position == to.position) {
				StartCoroutine (Destroy ());
			}
		}

	}

	IEnumerator Destroy()
	{
		yield return new WaitForSeconds (0.2f);
		Destroy (this.gameObject);
	}
}
