// Stand-in for HOTween's EaseType, LoopType and UpdateType enums (outside library).
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInSine,
		EaseOutSine,
		EaseInOutSine
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum UpdateType
	{
		Update,
		TimeScaleIndependentUpdate
	}
}
