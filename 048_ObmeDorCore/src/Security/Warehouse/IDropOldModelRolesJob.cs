/*
 * A job that exposes a warehouse exception for callers once it has run.
 */
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.Jobs;
using System.Reactive;

namespace ObmeDor.Core.Security.Warehouse
{
	public interface IDropOldModelRolesJob : IJob
	{
		WarehouseException Exception { get; }
	}
}
