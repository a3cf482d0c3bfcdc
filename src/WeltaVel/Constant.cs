/*
 * Keeps Unity layer names as compile-time constants and resolves each one to its layer index
 * through LayerMask.NameToLayer when the nested Layer class is first initialized, so later reads
 * cost no lookup.
 */
using UnityEngine;

namespace WeltaVel
{
    public static class Constant
    {
        public static class Layer
        {
            /// <summary>
            /// Because these are const, their strings are copied into each caller's compiled code,
            /// so changing one requires rebuilding every assembly that uses it.
            /// </summary>
            public const string DefaultLayerName = "Default";
            public const string UILayerName = "UI";
            public const string MapLayerName = "Map";
            public const string WallLayerName = "Wall";
            public const string RaySBLayerName = "RaySB";
            public const string PlayerMainLayerName = "PlayerMain";
            public const string PlayerLayerName = "Player";
            public const string MonsterLayerName = "Monster";
            public const string MissileLayerName = "Missile";
            public const string DropLayerName = "Drop";

            /// <summary>
            /// NameToLayer returns -1 for a name not defined in the project's layer settings, so a
            /// misspelled or removed layer yields -1 here rather than an error.
            /// </summary>
            public static readonly int DefaultLayerId = LayerMask.NameToLayer(DefaultLayerName);
            public static readonly int UILayerId = LayerMask.NameToLayer(UILayerName);
            public static readonly int MapLayerId = LayerMask.NameToLayer(MapLayerName);
            public static readonly int WallLayerId = LayerMask.NameToLayer(WallLayerName);
            public static readonly int RaySBLayerId = LayerMask.NameToLayer(RaySBLayerName);
            public static readonly int PlayerMainLayerId = LayerMask.NameToLayer(PlayerMainLayerName);
            public static readonly int PlayerLayerId = LayerMask.NameToLayer(PlayerLayerName);
            public static readonly int MonsterLayerId = LayerMask.NameToLayer(MonsterLayerName);
            public static readonly int MissileLayerId = LayerMask.NameToLayer(MissileLayerName);
            public static readonly int DropLayerId = LayerMask.NameToLayer(DropLayerName);
        }
    }
}
