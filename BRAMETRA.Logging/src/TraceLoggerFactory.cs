namespace BRAMETRA.Logging
{
	// Logger factory for the standard .NET tracing logger.
	public class TraceLoggerFactory : ILoggerFactory
	{
		#region ILoggerFactory Members
		/// <summary>
		/// There is no caching. Two loggers with the same name share a category but not writers.
		/// </summary>
		public ILogger Create(string name)
		{
			return new TraceLogger(name);
		}
		#endregion
	}
}
