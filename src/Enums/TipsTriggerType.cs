namespace Dalnoro.Enums
{
	/// <summary>What makes an icon show its tips.</summary>
	public enum TipsTriggerType
	{
		CLICK,
		/// <summary>Shown while the icon is pressed.</summary>
		Press,
		OnPress = Press,
		Click = CLICK,
	}
}
