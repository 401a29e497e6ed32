namespace Dalnoro.App.UI
{
	using UnityEngine;

	/// <summary>AddComponent on a Transform or any component adds it to that component's object.</summary>
	public static class ComponentExtensions
	{
		public static T AddComponent<T>(this Component component) where T : Component
		{
			return component.gameObject.AddComponent<T>();
		}
	}
}
