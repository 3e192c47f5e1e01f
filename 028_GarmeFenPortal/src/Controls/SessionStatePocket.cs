/*
 * Keeps a dictionary of named values in the current HTTP session under one key. An instance holds
 * only that key and looks the dictionary up in HttpContext.Current.Session on every access.
 * Constructors can create the dictionary under a static lock with a double check, while the
 * one-argument constructor requires it to exist already. Serialization writes just the key, so a
 * deserialized instance reattaches to whatever the session then holds. Remove and Clear call
 * Dispose on values implementing INotifyStatePocketDisposed before dropping them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Controls
{
	[Serializable]
	public class SessionStatePocket : IStatePocket, ISerializable
	{
		public SessionStatePocket(string statePocketKey, bool allowInitialize)
		{
			// Both null and the string form of Guid.Empty are refused as keys.
			if (statePocketKey == null || statePocketKey == Guid.Empty.ToString())
				throw new ArgumentNullException("statePocketKey", "Can't create a SessionStatePocket with a null key");

			StatePocketKey = statePocketKey;
			// Checking before taking the lock skips locking when the pocket already exists.
			if (allowInitialize && !ExistsInSession())
			{
				using (PelvazoLock.Lock(_sessionStatePocketMutex))
				{
					// Rechecked inside the lock because another request may have created the
					// pocket between the first check and the lock. The lock is static, so it is
					// shared by every session.
					if (!ExistsInSession())
						Initialize();
				}
			}
		}

		public SessionStatePocket(string statePocketKey)
			: this(statePocketKey, false)
		{
			// The chained constructor has already run with allowInitialize false, so this only
			// confirms that a pocket exists.
			if (!ExistsInSession())
			{
				throw new StatePocketDoesNotExistException();
			}
		}

		#region Serialization

		protected SessionStatePocket(SerializationInfo info, StreamingContext context)
		{
			// Only the key comes back; the values stay in the session and are not part of the
			// serialized data.
			StatePocketKey = info.GetString("StatePocketKey");
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");
			GetObjectData(info, context);
		}

		protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("StatePocketKey", StatePocketKey);
		}

		#endregion Serialization

		#region IStatePocket

		private void Initialize()
		{
			Session[StatePocketKey] = new ConcurrentDictionary<string, object>();
			// The mutex is stored as an ordinary entry, so it shows up in StatePocketKeys and
			// StatePocketValues.
			this[StatePocketMutexKey] = new object();
		}

		public object Mutex
		{
			get { return this[StatePocketMutexKey]; }
		}

		public string StatePocketKey { get; }

		public string[] StatePocketKeys
		{
			get
			{
				// Copying into an array gives a snapshot that later writes do not change.
				return new List<string>(InnerStatePocket.Keys).ToArray();
			}
		}

		public object[] StatePocketValues
		{
			get
			{
				return new List<object>(InnerStatePocket.Values).ToArray();
			}
		}

		private static HttpSessionState Session
		{
			get
			{
				return HttpContext.Current.Session;
			}
		}

		public object this[string key]
		{
			get
			{
				if (ExistsInSession())
					return InnerStatePocket.GetOrDefault(key);
				// A missing pocket yields null here instead of the exception InnerStatePocket
				// would raise.
				return null;
			}
			set
			{
				if (ExistsInSession())
				{
					// This check runs only when the pocket exists; otherwise the setter silently
					// drops the value.
					if (value is Control)
						throw new ArgumentException("Controls must not be stored in StatePockets. Tried to pocket a " + value.GetType().FullName, "value");
					InnerStatePocket[key] = value;
				}
			}
		}

		public void Remove(string key)
		{
			object value;
			// TryRemove succeeds only for a present key, so the value is disposed at most once by
			// this call.
			if (ExistsInSession() && InnerStatePocket.TryRemove(key, out value))
			{
				INotifyStatePocketDisposed disposable = value as INotifyStatePocketDisposed;
				if (disposable != null)
					disposable.Dispose();
			}
		}

		#endregion IStatePocket

		#region Access to Session

		private const string StatePocketMutexKey = "StatePocketMutex";
		private static readonly object _sessionStatePocketMutex = new object();

		private ConcurrentDictionary<string, object> InnerStatePocket
		{
			get
			{
				if (!ExistsInSession())
					throw new StatePocketDoesNotExistException("State pocket hasn't been initialized, or has been cleared.");
				return (ConcurrentDictionary<string, object>)Session[StatePocketKey];
			}
		}

		#endregion Access to Session

		public void Clear()
		{
			// Values are disposed before the session entry is removed, while the dictionary is
			// still reachable.
			NotifyDisposing();

			using (PelvazoLock.Lock(Session.SyncRoot))
			{
				Session.RemoveSafe(StatePocketKey);
			}
		}

		private void NotifyDisposing()
		{
			foreach (string key in InnerStatePocket.Keys)
			{
				INotifyStatePocketDisposed disposable = this[key] as INotifyStatePocketDisposed;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		public bool ExistsInSession()
		{
			return ExistsInSession(StatePocketKey);
		}

		public static bool ExistsInSession(string statePocketKey)
		{
			// Any non-null session entry under the key counts as an existing pocket.
			return Session[statePocketKey] != null;
		}
	}
}
