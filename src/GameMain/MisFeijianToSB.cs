/*
 * A MissileToSB subclass that adds no members of its own.
 */
using WeltaVel;

namespace GameMain
{
    public class MisFeijianToSB : MissileToSB
    {
    }
}
