/*
 * Identifies one IIS application by site name and virtual path, with value equality that ignores
 * case in both parts. LocationPath turns the pair into the configuration location string that
 * WebsiteManager uses to address per-application settings and cleanup.
 */
using System;
using Pelvazo.Primitives;

namespace Pelvazo.IisManager.Models
{
	public class ApplicationIdentifier
	{
		public ApplicationIdentifier(string websiteName, string applicationPath)
			:this(websiteName, new VirtualApplicationPath(applicationPath))
		{
		}

		public ApplicationIdentifier(string websiteName, VirtualApplicationPath applicationPath)
		{
			WebsiteName = websiteName;
			ApplicationPath = applicationPath;
		}

		public string WebsiteName { get; }
		public VirtualApplicationPath ApplicationPath { get; }

		public string ApplicationName => ApplicationPath.Name;

		/// <summary>
		/// Callers pass a non-null instance of the same type, because the public override checks
		/// both before calling here.
		/// </summary>
		protected bool Equals(ApplicationIdentifier other)
		{
			return string.Equals(WebsiteName, other.WebsiteName, StringComparison.InvariantCultureIgnoreCase) &&
				   string.Equals((string)ApplicationPath, (string)other.ApplicationPath, StringComparison.InvariantCultureIgnoreCase);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requires an exact type match, so an instance of a derived type never equals a base
			// instance.
			if (obj.GetType() != GetType()) return false;
			return Equals((ApplicationIdentifier) obj);
		}

		public override int GetHashCode()
		{
			// Multiplying by 397 can overflow, and unchecked lets it wrap. Both parts hash with
			// the same case-insensitive comparer that Equals uses, so "Shop" and "SHOP" hash
			// alike.
			unchecked
			{
				return (StringComparer.InvariantCultureIgnoreCase.GetHashCode(WebsiteName) * 397)
					^ StringComparer.InvariantCultureIgnoreCase.GetHashCode((string)ApplicationPath);
			}
		}

		public static bool operator ==(ApplicationIdentifier left, ApplicationIdentifier right)
		{
			// Static object.Equals handles null on either side before calling the override.
			return Equals(left, right);
		}

		public static bool operator !=(ApplicationIdentifier left, ApplicationIdentifier right)
		{
			return !Equals(left, right);
		}

		public string LocationPath
		{
			get
			{
				// The root application maps to the bare site name. Other paths append their string
				// form with no separator added, so site "Shop" with path "/api" gives "Shop/api".
				if (ApplicationPath == IisSchema.RootApplicationPath)
					return WebsiteName;
				return WebsiteName + (string)ApplicationPath;
			}
		}
	}
}
