namespace RALSALIO
{
	/// <summary>
	/// Endless mode is the free mode: no targets, only time and experience points.
	/// </summary>
	public enum ModeType
	{
		StoryMode,
		FreeMode,
		EndlessMode = FreeMode
	}

	/// <summary>
	/// The side of the screen a dialog slides in from or out to.
	/// </summary>
	public enum PositionType
	{
		Up,
		Down,
		Left,
		Right
	}

	public enum Visual_Quality
	{
		Low,
		Medium,
		High
	}
}
