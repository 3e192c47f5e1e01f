/*
 * Produces the CustomData connection-string segment that carries the effective query user's
 * details. This happens only when the connection runs queries as the current user and user info is
 * available. In that case the user's name, display name, email and, under native Analysis Services
 * authentication, SID are gathered into a sorted dictionary. The dictionary is serialized to JSON,
 * UTF-8 encoded and Base64 encoded into "CustomData=...;". In every other case the result is an
 * empty string, so callers can concatenate it unconditionally.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.JsonSerialization;
using Pelvazo.Query;

namespace Pelvazo.Olap
{
    [SingleInstance(As = new[] { typeof(ICubeCustomDataStringBuilder) })]
    public class CubeCustomDataStringBuilder : ICubeCustomDataStringBuilder
    {
        private ISecurityConfiguration securityConfiguration;
        private IEffectiveQueryUserProvider effectiveQueryUserProvider;
        private readonly GenericDataContractJsonSerializer<SortedDictionary<string, string>>_jsonSerializer;

        public CubeCustomDataStringBuilder(ISecurityConfiguration securityConfiguration, IEffectiveQueryUserProvider effectiveQueryUserProvider)
        {
            this.securityConfiguration = securityConfiguration;
            this.effectiveQueryUserProvider = effectiveQueryUserProvider;
            _jsonSerializer = new GenericDataContractJsonSerializer<SortedDictionary<string, string>>();
        }

        public string Build(IServerConnectionInfo serverConnectionInfo)
        {
            if (!serverConnectionInfo.RunQueryAsCurrentUser)
            {
                return string.Empty;
            }

            // The sorted dictionary keeps keys in a fixed order, so the same user details always
            // serialize to the same text.
            var customData = new SortedDictionary<string, string>();

            var cubeCustomDataUserInfo = effectiveQueryUserProvider.CubeCustomDataUserInfo(serverConnectionInfo);
            if (cubeCustomDataUserInfo == CubeCustomDataUserInfo.None)
            {
                return string.Empty;
            }

            // A marker entry keyed by "!" plus the Pelvazo token, with a null value.
            customData["!"+QueryConstants.PelvazoToken] = null;
            customData["CurrentUserName"] = new Regex(@"(\.[^\\]*)(?=\\)").Replace(cubeCustomDataUserInfo.UserName, string.Empty);
            customData["CurrentUserDisplayName"] = cubeCustomDataUserInfo.DisplayName;
            customData["CurrentUserEmail"] = cubeCustomDataUserInfo.Email;
            if (securityConfiguration.AuthenticationProtocol == AuthenticationProtocol.NativeAnalysisServices &&
                cubeCustomDataUserInfo.Sid != null)
            {
                customData["CurrentUserSid"] = cubeCustomDataUserInfo.Sid;
            }

            return "CustomData=" + Convert.ToBase64String(Encoding.UTF8.GetBytes(_jsonSerializer.Serialize(customData))) + ";";
        }
    }
}
