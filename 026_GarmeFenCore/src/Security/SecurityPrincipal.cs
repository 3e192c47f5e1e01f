namespace GarmeFen.Core.Security
{
	using System;
	using System.DirectoryServices.AccountManagement;
	using System.Linq;
	using System.Xml.Serialization;
	using Pelvazo.Attributes;
	using GarmeFen.Core.ApiIntegration;
	using GarmeFen.Core.UpgradeService;
	using Pelvazo.Logging;
	using Pelvazo.Serialization;
	using Pelvazo.Utilities;
	using PrincipalType = GarmeFen.Core.UpgradeService.PrincipalType;

	/// <summary>
	///   Contains a set of properties describing a single unique security principal. 
	/// </summary>
	[Serializable, XmlRoot(Namespace = "urn:Schemas-Pelvazo-BI-Policy")]
	[XmlInclude(typeof(User))]
	[XmlInclude(typeof(Group))]
	public class SecurityPrincipal: ILoggable
	{
		/// <summary>
		/// The string fields start empty and their setters turn null into empty, so Name, UserId
		/// and DisplayId never return null.
		/// </summary>
		private string _name = string.Empty;
		private string _userId = string.Empty;
		private string _displayId = string.Empty;
		/// <summary>
		/// Holds the Id in a form the XML serializer can write; Id reads and writes through it.
		/// </summary>
		private SerializableUnknownType<object> _idValue = new SerializableUnknownType<object>();

		public SecurityPrincipal()
		{}

		public SecurityPrincipal(string name, string displayId, string userId, object id, string email = null)
		{
			Name = name;
			DisplayId = displayId;
			UserId = userId;
			Id = id;
			Email = email??String.Empty;
		}

		/// <summary>
		///   Gets the security principal.
		/// </summary>
		/// <value>The security principal.</value>
		[XmlAttribute,
		 NotNull]
		public string Name
		{
			get {
				return _name;
			}
			set {
				_name = value ?? string.Empty;
			}
		}

		/// <summary>
		///   Gets the security user ID.
		/// </summary>
		/// <value>The security user ID.</value>
		[XmlAttribute("UserName"),
		 NotNull]
		public string UserId
		{
			get
			{
				return _userId;
			}
			set
			{
				_userId = value ?? string.Empty;
			}
		}

		/// <summary>
		///   Gets the security display ID.
		/// </summary>
		/// <value>The security display ID.</value>
		[XmlAttribute,
		 NotNull]
		public string DisplayId
		{
			get
			{
				return _displayId;
			}
			set
			{
				_displayId = value ?? string.Empty;
			}
		}

		/// <summary>
		///   Gets the full name of the prinicpal - the combination of name and display id
		/// </summary>
		/// <value>The full name.</value>
		[XmlIgnore]
		public string FullName
		{
			get
			{
				// Example: Name "Ann" with DisplayId "ann1" gives "Ann (ann1)"; an empty DisplayId
				// still yields the brackets.
				return Name + " (" + DisplayId + ")";
			}
		}

		[XmlIgnore]
		public string ActiveEmail
		{
			get
			{
				// Looked up on each read for the current organization, so it can differ from the
				// stored Email.
				return EmailAddressService.Instance.UserEmailAddress(Organization.Current, this);
			}
		}

		[XmlAttribute]
		public string Email { get; set; }

		[XmlIgnore,]
		public object Id
		{
			get
			{
				return SerializableId.Value;
			}
			set
			{
				SerializableId.Value = value;
			}
		}

		/// <summary>
		/// Public only so the XML serializer can reach the Id; a null assignment is replaced by an
		/// empty holder so Id never throws on read.
		/// </summary>
		public SerializableUnknownType<object> SerializableId
		{
			[ForXmlSerializationOnly]
			get { return _idValue; }
			[ForXmlSerializationOnly]
			set { _idValue = value ?? new SerializableUnknownType<object>(); }
		}
		
		public virtual bool HasProfile
		{
			// Only checks for an existing profile and does not create one, unlike Profile below.
			get { return SecurityPrincipalProfileCache.Static.GetExistingProfile(this) != null; }
		}

		[XmlIgnore, Destructurama.Attributed.NotLogged]
		public Profile Profile
		{
			// Reading this creates and caches a profile if none exists, so use HasProfile to test
			// without that side effect.
			get { return SecurityPrincipalProfileCache.Static.GetOrCreateProfile(this); }
		}

		public bool IsInGroup(Group group)
		{
			return DirectoryAccessService.DirectoryAccess.IsInGroup(this, group);
		}

		/// <summary>
		///   Used for debugging to view the name and Id
		/// </summary>
		public override string ToString()
		{
			return String.Format("Name={0}, Id={1}", Name, Id);
		}

		/// <summary>
		///   Determines whether the specified <see cref = "object" /> is equal to this instance.
		/// </summary>
		/// <param name = "obj">The <see cref = "object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref = "object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals([CanBeNull] object obj)
		{
			// Any SecurityPrincipal subtype compares by Id alone, so a User and a Group with equal
			// Ids are equal.
			var user = obj as SecurityPrincipal;
			if (user == null)
				return false;

			return AreEqual(this, user);
		}

		/// <summary>
		///   Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>
		///   A hash code for the current <see cref = "object" />.
		/// </returns>
		public override int GetHashCode()
		{
			// Every principal without an Id hashes to -1, which keeps the hash consistent with
			// AreEqual treating two null Ids as equal.
			if (Id == null)
				return -1;

			return Id.GetHashCode();
		}

		public LogContent GetLogContent()
		{
			var content = new LogContent(DisplayId);

			content.Add("DirectoryId", Convert.ToString(Id));
			content.Add("DisplayName", Name);

			return content;
		}

		/// <summary>
		///   Implements the operator ==.
		/// </summary>
		/// <param name = "userA">The user A.</param>
		/// <param name = "userB">The user B.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator ==(SecurityPrincipal userA, SecurityPrincipal userB)
		{
			return AreEqual(userA, userB);
		}

		/// <summary>
		///   Implements the operator !=.
		/// </summary>
		/// <param name = "userA">The user A.</param>
		/// <param name = "userB">The user B.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator !=(SecurityPrincipal userA, SecurityPrincipal userB)
		{
			return !AreEqual(userA, userB);
		}

		/// <summary>
		/// Equality rests only on Id; names, e-mail and type are ignored, and two principals whose
		/// Ids are both null count as equal.
		/// </summary>
		private static bool AreEqual(SecurityPrincipal userA, SecurityPrincipal userB)
		{
			if (ReferenceEquals(userA, userB))
				return true;

			// Casting to object avoids recursing into the overloaded == operator.
			if (((object) userA == null) || ((object) userB == null))
				return false;

			// Reference comparison on boxed objects; it only catches the same instance or both
			// null, so value equality is checked below.
			if (userA.Id == userB.Id)
				return true;

			if (userA.Id == null || userB.Id == null)
				return false;
            
			return userA.Id.Equals(userB.Id);
		}

		/// <summary>
		///   Gets the user from the permission store from its User name.
		/// </summary>
		/// <param name = "userId">The user id.</param>
		public static SecurityPrincipal FromProvider(string userId)
		{
			return SecurityPrincipalProvider.Instance.FromId(userId);
		}

		/// <summary>
		///   Indicates whether the current policyPrincipal is a member of the policyPrincipal parameter.
		/// </summary>
		/// <param name = "policyPrincipal">The policyPrincipal.</param>
		/// <returns>
		///   <c>true</c> if [is member of] [the specified policyPrincipal]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsMemberOf(SecurityPrincipal policyPrincipal)
		{
			// Throws if policyPrincipal is null and this is not null, because Id is read from it
			// below.
			if (this == policyPrincipal)
				return true;
			// A linked API user counts as a member of the API user it is linked to when their
			// values match.
			if (Id is LinkedApiUserId linkedApiUserId && policyPrincipal.Id is ApiUserId apiUserId)
				if (linkedApiUserId.Value == apiUserId.Value)
					return true;

			// Group membership is only checked when the target is a Group; any other principal
			// type gives false.
			return policyPrincipal.IfIs<Group>(IsInGroup);
		}

		public bool CanHaveProfile
		{
			get
			{
				// Internal, system, permalink and linked API identities never get profiles; claims
				// identities only when their original issuer is valid; unlisted Id types default
				// to true.
				return Id switch
				{
					GuestId _ => true,
					InvitedUserId _ => true,
					SupportId _ => true,
					SystemUserId _ => false,
					InternalUserId _ => false,
					PermalinkUserId _ => false,
					LinkedApiUserId _ => false,
					ClaimsId claimsId => claimsId.IsOriginalIssuerValid(),
					_ => true
				};
			}
		}

		public bool IsInternalUser
		{
			get { return Id is InternalUserId; }
		}

		public bool IsInvitedUser
		{
			get { return Id is InvitedUserId; }
		}

		public string DirectoryDescription
		{
			get
			{
				// Empty when the Id does not carry authentication context.
				return Id is IAuthenticationId idInfo ? idInfo.ContextName : String.Empty;
			}
		}
    }
	
	public class SerializableSid: StringSerializable<System.Security.Principal.SecurityIdentifier>
	{
		public SerializableSid()
		{
		}

		public SerializableSid(System.Security.Principal.SecurityIdentifier sid)
			:base(sid)
		{
		}
	}
}
