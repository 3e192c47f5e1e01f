/*
 * Holds the values WebsiteManager writes onto an application pool when it creates or modifies one.
 */
using System;
using Microsoft.Web.Administration;

namespace Pelvazo.IisManager.Models
{
	public class ApplicationPoolSettings
	{
		public string Name;
		public ProcessModelIdentityType IdentityType;
		public string UserName;
		public string Password;
		public AppPoolStartMode StartMode;
		public bool LoadUserProfile;
		public bool Allow32BitApplications;
		public TimeSpan RecycleInterval;
		public TimeSpan IdleTimeout;

		/// <summary>
		/// Returns a new copy with every field carried over except Password, which is null.
		/// UserName is kept, and this instance is left unchanged.
		/// </summary>
		public ApplicationPoolSettings CleanSensitiveInfo()
		{
			return new ApplicationPoolSettings
			{
				Name = Name,
				IdentityType = IdentityType,
				Allow32BitApplications = Allow32BitApplications,
				LoadUserProfile = LoadUserProfile,
				Password = null,
				StartMode = StartMode,
				UserName = UserName,
				RecycleInterval = RecycleInterval,
				IdleTimeout = IdleTimeout
			};
		}
	}
}
