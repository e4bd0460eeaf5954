// Stand-in for the Unity engine's LayerMask: a bit mask of layers (bit n = layer n), usable as an int.
namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }

        public static implicit operator LayerMask(int mask)
        {
            return new LayerMask { mask = mask };
        }

        /// <summary>
        /// Unity's built-in layers "Default" (0) and "Water" (4); -1 for any other name.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            return layerName == "Default" ? 0 : layerName == "Water" ? 4 : -1;
        }
    }
}
