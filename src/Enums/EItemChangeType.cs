namespace Dalnoro.Enums
{
	/// <summary>Why the player's items changed: OPERATE_OWN, by the player's own action.</summary>
	public enum EItemChangeType : byte
	{
		OPERATE_OWN = 1,
	}
}
