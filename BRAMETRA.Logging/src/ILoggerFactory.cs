namespace BRAMETRA.Logging
{
	// Producer of ILogger instances.
	// NOTE: This interface does not support any sort of Release function, because
	// owner of factory has to know the serious consequences of releasing a logger
	// that has already been handed to other components in the system.
	// For this kind of functionality, the logger should implement ICloneable or
	// some other mechanism to explicitly provide a copy of the logger to the client.
	public interface ILoggerFactory
	{
		/// <summary>
		/// TraceLoggerFactory returns a new logger on every call, even for a repeated name.
		/// </summary>
		ILogger Create(string name);
	}
}
