using UnityEngine;

namespace AFramework.ExtensionMethods
{
	public static class TransformExtensions
	{
		/// <summary>
		/// Searches every level below aParent, depth first; null when no child has that name.
		/// </summary>
		public static Transform FindDeepChild(this Transform aParent, string aName)
		{
			for (int i = 0; i < aParent.childCount; i++)
			{
				Transform child = aParent.GetChild(i);
				if (child.name == aName)
				{
					return child;
				}
				Transform result = child.FindDeepChild(aName);
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}
	}
}
