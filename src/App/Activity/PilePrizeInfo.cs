namespace Dalnoro.App.Activity
{
	using Dalnoro.App.Quest;
	using Dalnoro.Defined;

	/// <summary>A tier of a pile-prize activity with the activity's progress towards it.</summary>
	public class PilePrizeInfo : QuestInfo
	{
		public ActivityInfo activityInfo;
		public ActivityPilePrizeDefinition Definition;

		/// <summary>The activity's id.</summary>
		public uint Id
		{
			get { return activityInfo.id; }
		}

		public uint subId
		{
			get { return Definition.subId; }
		}

		public ActivityProcessParam processParam
		{
			get { return Definition.processParam; }
		}

		public override long CurrentStep
		{
			get { return activityInfo.step; }
		}

		public bool IsStepComplete
		{
			get { return CurrentStep >= processParam.stepMax; }
		}

		/// <summary>The claims made of the tier.</summary>
		public int getTimes
		{
			get
			{
				int times;
				activityInfo.getTimes.TryGetValue(subId, out times);
				return times;
			}
		}
	}
}
