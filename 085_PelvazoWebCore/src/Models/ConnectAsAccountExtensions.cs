/*
 * Converts in both directions between the server's Analysis Services login type and the client's
 * ConnectAsAccount choice, with one case per value. The two switches mirror each other, so a value
 * added to either enum needs a case in both methods, or converting it throws.
 */
using System;

namespace Pelvazo.Web.Core.Models
{
	public static class ConnectAsAccountExtensions
	{
		/// <summary>
		/// Domain logins reach the client as the alternate account, and the two OAuth logins become
		/// the two Azure user choices. Any other server value, including an undefined integer cast
		/// to the enum, throws ArgumentOutOfRangeException naming serverModel.
		/// </summary>
		public static ConnectAsAccount ToClientModel(this global::GarmeFen.Core.AnalysisServicesLoginType serverModel)
		{
			switch (serverModel)
			{
				case global::GarmeFen.Core.AnalysisServicesLoginType.AppPoolIdentity:
					return ConnectAsAccount.AppPoolServiceAccount;
				case global::GarmeFen.Core.AnalysisServicesLoginType.Domain:
					return ConnectAsAccount.AlternateAccount;
				case global::GarmeFen.Core.AnalysisServicesLoginType.SqlServerUsername:
					return ConnectAsAccount.SqlUser;
				case global::GarmeFen.Core.AnalysisServicesLoginType.OAuthInteractive:
					return ConnectAsAccount.AzureUserInteractive;
				case global::GarmeFen.Core.AnalysisServicesLoginType.OAuthUsernamePassword:
					return ConnectAsAccount.AzureUserPassword;

				default:
					throw new ArgumentOutOfRangeException("serverModel", serverModel, null);
			}
		}

		/// <summary>
		/// Maps back the app pool, alternate account, SQL user and the two Azure choices. Every other
		/// client value throws ArgumentOutOfRangeException.
		/// </summary>
		public static global::GarmeFen.Core.AnalysisServicesLoginType ToServerModel(this ConnectAsAccount clientModel)
		{
			switch (clientModel)
			{
				case ConnectAsAccount.AppPoolServiceAccount:
					return global::GarmeFen.Core.AnalysisServicesLoginType.AppPoolIdentity;
				case ConnectAsAccount.AlternateAccount:
					return global::GarmeFen.Core.AnalysisServicesLoginType.Domain;
				case ConnectAsAccount.SqlUser:
					return global::GarmeFen.Core.AnalysisServicesLoginType.SqlServerUsername;
				case ConnectAsAccount.AzureUserInteractive:
					return global::GarmeFen.Core.AnalysisServicesLoginType.OAuthInteractive;
				case ConnectAsAccount.AzureUserPassword:
					return global::GarmeFen.Core.AnalysisServicesLoginType.OAuthUsernamePassword;
				default:
					throw new ArgumentOutOfRangeException("clientModel", clientModel, null);
			}
		}
	}
}
