// Stands in for Unity's LayerMask: a bit mask of layers, with one fixed table of layer names.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The project's layer table. Unity's built-ins: 0 Default, 1 TransparentFX, 2 Ignore Raycast,
        // 4 Water, 5 UI. The game's own: 8 Ground (terrain blocks, the hero's ground mask), 9 Player
        // (the hero), 10 Obstacle, 11 Pickup, 12 Friend (friends and drivers), 13 Vehicle (flying ride).
        private static readonly string[] s_names = {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Ground", "Player", "Obstacle", "Pickup", "Friend", "Vehicle", "", "",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m = default; m.m_Mask = intVal; return m; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(s_names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
