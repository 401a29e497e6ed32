namespace Dalnoro.App.Pet
{
	/// <summary>A pet of the player's.</summary>
	public class PetInfo
	{
		public ulong uid;
		public uint petId;
		public int level;
		/// <summary>The look the pet is shown with; 0 for its own.</summary>
		public uint showId;
		/// <summary>The hero the pet depends on; 0 for none.</summary>
		public ulong dependHeroUid;
	}
}
