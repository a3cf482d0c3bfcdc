/*
 * Once SetCamera supplies a camera, turns the object toward it each frame, then applies m_euler, a
 * 180° turn about local Y.
 */
using UnityEngine;

public class TransformLookAtCamera : MonoBehaviour {
	private Camera m_camera;

    public void SetCamera(Camera camera) {
        m_camera = camera;
    }

	void Update () {
		if (m_camera != null) {
            this.transform.LookAt(m_camera.transform);
            transform.rotation *= Quaternion.Euler(m_euler);
        }
	}

    private Vector3 m_euler = new Vector3(0,180,0);
}
