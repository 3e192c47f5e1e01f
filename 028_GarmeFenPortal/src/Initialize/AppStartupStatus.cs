/*
 * Holds the application's initialization status as a single instance. Every assignment logs the
 * new value and pushes it to every IAppStartupStatusObserver, even when the value is unchanged.
 * The constructor therefore notifies observers of Uninitialized right away. A database-configured
 * notification resets the status to Uninitialized.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using Pelvazo.Collections;


namespace GarmeFen.Portal
{
	[SingleInstance(As = new[]
	{
		typeof (AppStartupStatus),
		typeof (IDatabaseConfiguredObserver)
	})]
	public sealed class AppStartupStatus : IDatabaseConfiguredObserver
	{
		private readonly ILogger _logger;
		private readonly IEnumerable<IAppStartupStatusObserver> _observers;
		private InitializationStatus _status;

		public AppStartupStatus(ILogger logger, IEnumerable<IAppStartupStatusObserver> observers)
		{
			_logger = logger;
			_observers = observers;
			Status = InitializationStatus.Uninitialized;
		}

		public InitializationStatus Status
		{
			get { return _status; }
			set
			{
				_status = value;
				_logger.Information("Application initialize status changed to {InitializationStatus}", value);

				_observers.ForEach(o => o.OnNext(value));
			}
		}


		// This is an explicit interface implementation, so it is reachable only through
		// IDatabaseConfiguredObserver.
		void IDatabaseConfiguredObserver.OnNext()
		{
			Status = InitializationStatus.Uninitialized;
		}
	}
}
