namespace Dalnoro.App.Activity
{
	using Dalnoro.Defined;

	public static class ActivityShopDefinitionUtil
	{
		/// <summary>The [activity id, subId] the offer depends on, or null (also for no offer).</summary>
		public static uint[] GetRelationId(ActivityShopDefinition def)
		{
			return def == null ? null : def.relationId;
		}
	}
}
