// Stand-in for UnityEngine.LayerMask (Unity engine): bit mask plus a stable name<->layer table.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        private static readonly object gate = new object();
        private static readonly Dictionary<string, int> byName = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        private static readonly Dictionary<int, string> byLayer = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" }
        };
        private static int nextLayer = 8;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (gate)
            {
                if (byName.TryGetValue(layerName, out int layer)) return layer;
                if (nextLayer > 31) return -1;
                layer = nextLayer++;
                byName[layerName] = layer;
                byLayer[layer] = layerName;
                return layer;
            }
        }

        public static string LayerToName(int layer)
        {
            lock (gate) return byLayer.TryGetValue(layer, out string name) ? name : "";
        }
    }
}
