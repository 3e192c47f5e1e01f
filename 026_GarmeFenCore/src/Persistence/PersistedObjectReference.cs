using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Serialization;
using Destructurama.Attributed;
using Pelvazo.Text;

namespace GarmeFen.Core.Persistence
{
	/// <summary>
	/// Holds an Id and lazily loads the object; only the Id survives serialization, the cached
	/// object does not.
	/// </summary>
	[Serializable]
	public class PersistedObjectReference<T> where T: IPersistedObject
	{
		private Guid _id;

		[NonSerialized]
		private T _value;

		public PersistedObjectReference() 
		{
		}

		public PersistedObjectReference(T persistedObject)
		{
			Value = persistedObject;
		}

		public PersistedObjectReference(Guid id)
		{
			Id = id;
		}

		[XmlAttribute]
		public Guid Id
		{
			get
			{
				// A cached object's own Id wins over the stored one, so a changed Id on the object
				// shows through.
				if (_value != null)
					return _value.Id;
				return _id;
			}
			set 
			{
				_id = value;
				// Drops the cached object when it no longer matches, forcing a reload on the next
				// Value read.
				if (_value == null || _value.Id != _id)
					_value = default(T)!;
			}
		}

		/// <summary>
		/// Value should NEVER to be used in serialization. Instead, serialize Id.
		/// </summary>
		[XmlIgnore]
		[NotLogged]
		public T? Value
		{
			get
			{
				// An empty Id means no reference, so nothing is loaded.
				if (Id == Guid.Empty)
					return default(T);

				if (_value == null || _value.Id != Id)
				{
					_value = PersistedValue;
				}

				return _value;
			}
			set
			{
				Id = value == null ? Guid.Empty : value.Id;
				_value = value;
			}
		}

		/// <summary>
		/// Uses the static method defined by the PersistedObjectGetMethod attribute on the persisted object type to get the persisted object single instance. The default is "Get".
		/// </summary>
		[SuppressMessage ("Pelvazo:Diagnostics", "PELVAZO0004")]
		public T? PersistedValue
		{
			get
			{
				// Looks up the attribute including inherited ones; more than one match throws from
				// SingleOrDefault.
				var getMethod = (PersistedObjectGetMethod?)typeof(T).GetCustomAttributes (typeof(PersistedObjectGetMethod), true).SingleOrDefault();
				var methodName = "Get";
				if (getMethod != null && getMethod.GetMethod.IsNotEmpty())
					methodName = getMethod.GetMethod;

				var method = typeof(T).GetMethod (methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy, Type.DefaultBinder, new Type[] { typeof(Guid) }, null);
				if (method == null)
					throw new InvalidOperationException("Unable to find a method with the correct signature. Looking for " + typeof(T).Name + "." + methodName);

				try
				{
					return (T)method.Invoke(null, new object[] { Id });
				}
				catch (TargetInvocationException e)
				{
					// Rethrows the inner exception with its original stack instead of the
					// reflection wrapper; the throw after it only satisfies the compiler.
					ExceptionDispatchInfo.Capture(e.InnerException!).Throw();
					throw;
				}
			}
		}

		/// <summary>
		/// Returns whether the value has been cached. Does not require a call to actually get the value.
		/// </summary>
		public bool HasValueCached => _value != null;

		/// <summary>
		/// Returns whether a value is cached or can be obtained.
		/// </summary>
		public bool HasValue => HasValueCached || Value != null;

		/// <summary>
		/// Reading through this conversion can trigger a load.
		/// </summary>
		public static implicit operator T?(PersistedObjectReference<T> objectReference)
		{
			return objectReference.Value;
		}

		public static implicit operator PersistedObjectReference<T>(T? value)
		{
			return new PersistedObjectReference<T> { Value = value };
		}

		/// <summary>
		/// References are equal when their Ids match, whether or not either has loaded its object.
		/// </summary>
		public override bool Equals (object? obj)
		{
			var other = obj as PersistedObjectReference<T>;
			if (other == null)
				return false;
			return AreEqual (this, other);
		}

		public override int GetHashCode ()
		{
			return Id.GetHashCode ();
		}

		public static bool operator ==(PersistedObjectReference<T>? a, PersistedObjectReference<T> ? b)
		{
			return AreEqual (a, b);
		}

		public static bool operator !=(PersistedObjectReference<T>? a, PersistedObjectReference<T>? b)
		{
			return !AreEqual (a, b);
		}

		public static bool AreEqual(PersistedObjectReference<T>? a, PersistedObjectReference<T>? b)
		{
			if (ReferenceEquals (a, b))
				return true;

			if (a is null || b is null)
				return false;

			return a.Id == b.Id;
		}
	}
}
