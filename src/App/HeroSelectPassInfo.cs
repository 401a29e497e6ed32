namespace Dalnoro.App
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.App.Property;

	/// <summary>What a hero picker (HeroSelectSubPanel) shows and does.</summary>
	public class HeroSelectPassInfo
	{
		public List<HeroInfo> heroList;
		public Comparison<HeroInfo> sortComparison;
		/// <summary>Called with the hero that was tapped.</summary>
		public Action<HeroInfo> OnHeroChoose;
		/// <summary>Whether the hero shows as chosen.</summary>
		public Func<HeroInfo, bool> IsHeroChoose;
	}
}
