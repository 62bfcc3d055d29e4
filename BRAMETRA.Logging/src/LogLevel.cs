namespace BRAMETRA.Logging
{
	// The logging levels for various needs.
	public enum LogLevel
	{
		/// <summary>
		/// Values run from most to least severe. TraceLogger writes nothing for Debug.
		/// </summary>
		Error,
		Warning,
		Information,
		Debug
	}
}
