namespace Dalnoro.Enums
{
	/// <summary>What makes an icon show its tips.</summary>
	public enum TipsTriggerType
	{
		CLICK,
		Press,
	}
}
