/*
 * Data-only component, limited to one per GameObject, holding two integer ID lists and one
 * GameObject reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WeltaVel
{
    [DisallowMultipleComponent]
    public class MCEffect : MonoBehaviour
    {
        public List<int> listLaunchEff = new List<int>();
        public GameObject Tuowei;
        public List<int> listHitEff = new List<int>();
    }
}
