/*
 * Wraps a name string, rejecting null with ArgumentNullException once the TypedString base has
 * run; the typed CompareTo defers to TypedString.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel {
	public class DatabaseName : TypedString, IComparable<DatabaseName> {
		public DatabaseName(string value) : base(value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
		}

		public new int CompareTo(DatabaseName other) {
			return base.CompareTo(other);
		}
	}
}
