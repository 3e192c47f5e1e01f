/*
 * Turns a claims identity into a serializable value and decides whether two such values name the
 * same identity. The constructor copies the object id, name and original issuer, plus the values
 * of the claims that GroupOrRoleClaimType accepts. Equals, == and != all go through AreEqual.
 * AreEqual compares object ids when both are filled in, and otherwise compares issuer and name,
 * ignoring case each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Xml.Serialization;
using Pelvazo.Primitives;
using Pelvazo.Security;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Core.Security
{
	[Serializable]
	[XmlRootAttribute(Namespace = ClaimsIdNamespace)]
	public class ClaimsId : IAuthenticationId
	{
		public static readonly string GroupClaimType = @"http://schemas.xmlsoap.org/claims/group";

		private const string ClaimsIdNamespace = @"urn:Schemas-Pelvazo-BI-ClaimsId";

		public string Name { get; set; } = string.Empty;
		public List<string> GroupClaims { get; set; } = new List<string>();

		public ClaimsId() { }
		/// <summary>
		/// The claims keep the identity's own order, and repeated values are not merged, so
		/// GroupClaims can list the same group twice.
		/// </summary>
		public ClaimsId( ClaimsIdentity id )
		{
			ObjectId = id.ObjectId();
			Name = id.Name;
			OriginalIssuer = id.OriginalIssuer();

			GroupClaims = id.Claims
							.Where( c => c.GroupOrRoleClaimType() )
							.Select( c => c.Value )
							.ToList();
		}
		#region IAuthenticationId members

		public string OriginalIssuer { get; set; }
		public string ObjectId { get; set; }

		/// <summary>
		/// Both Provider and ContextName return the issuer, so they are null on an instance made
		/// with the empty constructor until OriginalIssuer is set.
		/// </summary>
		public string Provider { get { return OriginalIssuer; } }

		public string ContextName { get { return OriginalIssuer; } }

		#endregion

		public override string ToString()
		{
			return OriginalIssuer + @", " + Name;
		}

		public override bool Equals( object obj )
		{
			ClaimsId claimsId = obj as ClaimsId;
			if(ReferenceEquals( claimsId, null )) {
				return false;
			}

			return AreEqual( this, claimsId );
		}

		public override int GetHashCode()
		{
			// The hash is constant, since equality may rest on the ObjectId or on the issuer and name, ignoring case.
			return 0;
		}

		public static bool operator ==( ClaimsId claimsIdA, ClaimsId claimsIdB )
		{
			return AreEqual( claimsIdA, claimsIdB );
		}

		public static bool operator !=( ClaimsId claimsIdA, ClaimsId claimsIdB )
		{
			return !AreEqual( claimsIdA, claimsIdB );
		}

		private static bool AreEqual( ClaimsId claimsIdA, ClaimsId claimsIdB )
		{
			if(ReferenceEquals( claimsIdA, claimsIdB )) {
				return true;
			}

			if(ReferenceEquals( claimsIdA, null ) || ReferenceEquals( claimsIdB, null )) {
				return false;
			}

			// If both objectIds are filled in, just use them to determine identity
			if(claimsIdA.ObjectId.IsNotEmpty() && claimsIdB.ObjectId.IsNotEmpty()) {
				return claimsIdA.ObjectId.Equals( claimsIdB.ObjectId, StringComparison.OrdinalIgnoreCase );
			}
			else {
				// A null OriginalIssuer or Name only equals another null.
				if(!string.Equals( claimsIdA.OriginalIssuer, claimsIdB.OriginalIssuer, StringComparison.OrdinalIgnoreCase )) {
					return false;
				}

				if(!string.Equals( claimsIdA.Name, claimsIdB.Name, StringComparison.OrdinalIgnoreCase )) {
					return false;
				}
			}
			return true;
		}
	}
}
