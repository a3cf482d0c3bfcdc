/*
 * Data-only component holding Map, Bo and MonsterID integers, with no logic.
 */
using UnityEngine;
using WeltaVel;

namespace GameMain
{
    public class CreateMonster : MonoBehaviour
    {
        public int Map;
        public int Bo;
        public int MonsterID;
    }
}
