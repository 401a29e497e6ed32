namespace Dalnoro.App.Fight
{
	using Dalnoro.App.Property;
	using UnityEngine;

	/// <summary>A place of the line-up on the line-up screen, and the hero model standing on it.</summary>
	public class HeroPositionItem : MonoBehaviour
	{
		/// <summary>The hero on the place; null when it is empty.</summary>
		public HeroInfo heroInfo;
	}
}
