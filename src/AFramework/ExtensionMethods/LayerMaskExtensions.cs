using UnityEngine;

namespace AFramework.ExtensionMethods
{
	public static class LayerMaskExtensions
	{
    	public static int GetRaycastValue(this LayerMask mask)
    	{
        	// Masking with 14 keeps the shift between 0 and 14.
        	return 1 << (int) (mask & 14);
    	}
	}
}
