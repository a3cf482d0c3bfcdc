/*
 * Data-only component holding a map number that defaults to 0.
 */
using UnityEngine;
using WeltaVel;

namespace GameMain
{
    public class CreateNPC : MonoBehaviour {
        public int Map = 0;
    }
}
