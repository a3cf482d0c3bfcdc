/*
 * Debug probe: pressing Space logs a destroy time from an existing ECDestory component, adds an
 * ECBodyTarget and logs its bodyPart, then looks up and logs children named Cube and Sphere.
 */
using WeltaVel;
using UnityEngine;

public class DebugActive : MonoBehaviour
{

	public GameObject debugGO;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            var cDestory = debugGO.GetComponent<ECDestory>();
            Debug.Log("DestoryTime:" + cDestory.DestoryTime);
            // A fresh component is added on each Space press.
            var cBodyTarget = debugGO.AddComponent<ECBodyTarget>();
            Debug.Log("bodyPart:" + cBodyTarget.bodyPart);

            var cube = debugGO.FindChild("Cube");
            Debug.Log("cube:" + cube.name);
            var sphere = debugGO.FindChild("Sphere");
            Debug.Log("sphere:" + sphere.name);
        }
    }
}
