/*
 * Maps security principals to Permissions. SetPermissions stores an entry, RemoveUser takes one
 * out, and the indexer reads one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Security
{
	[Serializable]
	public class UserPermissionMapping
	{
		public SerializableDictionary<SecurityPrincipal, Permissions> MappingDictionary
		{
			// The getter hands out the live dictionary, not a copy, and the setter replaces the
			// whole mapping at once.
			[ForXmlSerializationOnly]
			get { return _permissionMapping; }
			[ForXmlSerializationOnly]
			set { _permissionMapping = value; }
		}

		private SerializableDictionary<SecurityPrincipal, Permissions> _permissionMapping =
			new SerializableDictionary<SecurityPrincipal, Permissions>();

		public Permissions this[SecurityPrincipal securityPrincipal]
		{
			get
			{
				Permissions permissions;
				// A principal with no entry gets a new Permissions that is never stored, so
				// changes to it are lost unless passed to SetPermissions.
				if(!_permissionMapping.TryGetValue(securityPrincipal, out permissions)) {
					return new Permissions();
				}

				return permissions;
			}
		}

		public IEnumerable<SecurityPrincipal> SecurityPrincipals
		{
			get { return _permissionMapping.Keys; }
		}

		public void SetPermissions( SecurityPrincipal securityPrincipal, Permissions permissions )
		{
			_permissionMapping[securityPrincipal] = permissions;
		}

		public void RemoveUser( SecurityPrincipal user )
		{
			Permissions dummy;
			_permissionMapping.TryRemove( user, out dummy );
		}
	}
}
