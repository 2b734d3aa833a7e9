using UnityEngine;

namespace AFramework.ExtensionMethods
{
	public static class LayerMaskExtensions
	{
    	public static int GetRaycastValue(this LayerMask mask)
    	{
        	// Masking with 31 keeps the shift between 0 and 31, the engine's layers.
        	return 1 << (mask & 31);
    	}
	}
}
