namespace Util {
	/// <summary>
	/// The type of Timer's update and complete events.
	/// </summary>
	public delegate void TimerCompleteHandler();
}
