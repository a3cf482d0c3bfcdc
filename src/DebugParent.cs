/*
 * Test harness for the SetParent helper: each keypad key from 0 to 3 moves one of goA, goB or goC
 * under another's transform, passing 0 as the second argument.
 */
using WeltaVel;
using UnityEngine;

public class DebugParent : MonoBehaviour
{
	public GameObject goA;
	public GameObject goB;
	public GameObject goC;


	void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
	    if (Input.GetKeyDown(KeyCode.Keypad0))
	    {
			goC.SetParent(goB.transform,0);
	    }
	    if (Input.GetKeyDown(KeyCode.Keypad1))
	    {
		    goB.SetParent(goC.transform, 0);
	    }
	    if (Input.GetKeyDown(KeyCode.Keypad2))
	    {
		    goA.SetParent(goB.transform,0);
	    }
	    if (Input.GetKeyDown(KeyCode.Keypad3))
	    {
			goA.SetParent(goC.transform, 0);
	    }
	}
}
