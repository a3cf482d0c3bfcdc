/*
 * Hides the listed effect objects each time this component is enabled, then shows them all once
 * after time seconds of scaled frame time; null entries are skipped.
 */
using UnityEngine;

public class DelayPlayEffect : MonoBehaviour {
    public float time;
    public GameObject[] effects;
    float counter;

	// Update is called once per frame
	void Update () {
        if (effects == null) return;
        // The counter == 0 test lets a time of zero fire on the first frame; once counter reaches
        // time it stops advancing, so the effects are shown only once.
        if (counter < time || counter == 0)
        {
            counter += Time.deltaTime;
            if (counter >= time)
            {
                for (int i = 0; i < effects.Length; i++)
                {
                    if(effects[i] != null)
                        effects[i].SetActive(true);
                }
            }
        }
	}

    void OnEnable()
    {
        counter = 0;
        if (effects != null)
        {
            for (int i = 0; i < effects.Length; i++)
            {
                if (effects[i] != null)
                    effects[i].SetActive(false);
            }
        }
    }
    void OnDisable()
    {

    }
}
