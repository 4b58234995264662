namespace AnimationOrTween
{
	/// <summary>
	/// Tween's animation direction.
	/// </summary>

	public enum Direction
	{
		Toggle = 0,
		Forward = 1,
		Reverse = -1,
	}

	/// <summary>
	/// What to do if the behavior's state doesn't match the tweening direction.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// What to do when the tweener finishes.
	/// </summary>

	public enum DisableCondition
	{
		DoNotDisable = 0,
		DisableAfterForward = 1,
		DisableAfterReverse = -1,
	}
}
