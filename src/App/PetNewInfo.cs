namespace Dalnoro.App
{
	/// <summary>A pet's newer record, kept by PetNewManager.</summary>
	public class PetNewInfo
	{
		public ulong uid;
		public uint petId;
		public int level;
		public long fightPower;
	}
}
