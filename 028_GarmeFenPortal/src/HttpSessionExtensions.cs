/*
 * Adds methods that read-and-remove or remove a session value while locked on the session's
 * SyncRoot. There are paired overloads for HttpSessionState and HttpSessionStateBase with
 * identical bodies.
 */
using Serilog;
using System;
using System.Web;
using System.Web.SessionState;
using Pelvazo.Threading;

namespace GarmeFen.Portal
{
	public static class HttpSessionExtensions
	{
		public static T Pull<T>(this HttpSessionState session, string key)
		{
			using (PelvazoLock.Lock(session.SyncRoot))
			{
				// A missing key yields null, which unboxes to a value-type T with an exception;
				// the lock is still released by the using block.
				var value = (T)session[key];
				RemoveSafe(session, key);
				return value;
			}
		}

		public static T Pull<T>(this HttpSessionStateBase session, string key)
		{
			using (PelvazoLock.Lock(session.SyncRoot))
			{
				var value = (T)session[key];
				RemoveSafe(session, key);
				return value;
			}
		}

		public static void RemoveSafe(this HttpSessionState session, string key)
		{
			using (PelvazoLock.Lock(session.SyncRoot))
			{
				try
				{
					session.Remove(key);
				}
				catch (NullReferenceException ex)
				{
					Log.Warning(ex, "An error occurred removing key from session");
					try
					{
						session[key] = null; //force removal in curious .NET quirk
					}
					catch
					{
					}
				}
			}
		}

		public static void RemoveSafe(this HttpSessionStateBase session, string key)
		{
			using (PelvazoLock.Lock(session.SyncRoot))
			{
				try
				{
					session.Remove(key);
				}
				catch (NullReferenceException ex)
				{
					Log.Warning(ex, "An error occurred removing key from session");
					try
					{
						session[key] = null; //force removal in curious .NET quirk
					}
					catch
					{
					}
				}
			}
		}
	}
}
