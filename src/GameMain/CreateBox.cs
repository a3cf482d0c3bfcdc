/*
 * Data-only component holding a box ID, with no behaviour of its own.
 */
using UnityEngine;
using WeltaVel;

namespace GameMain
{
    public class CreateBox : MonoBehaviour
    {    
        public int BoxID = 0;   
    }
}
