// Stand-in for the Unity engine (not the real engine): LayerMask, with layer names from Host.SetLayerName.
namespace UnityEngine
{
	public struct LayerMask
	{
		public int value { get; set; }

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };

		public static int NameToLayer(string layerName) => System.Array.IndexOf(Host.layers, layerName);
	}
}
