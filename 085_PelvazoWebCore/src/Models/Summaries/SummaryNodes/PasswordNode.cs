using System.Collections.Generic;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Cryptography;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    /// <summary>
    /// A password in a summary (the modeller's server, role and data-source summaries build it from the stored
    /// secret). It keeps the secret encrypted; the client gets only the template, never the value, and
    /// <see cref="PasswordNodeComparer"/> compares the decrypted passwords.
    /// </summary>
    [UsedInTypeScript]
    public class PasswordNode : ISummaryNode
    {
        private readonly EncryptedString _password;

        public PasswordNode(EncryptedString password)
        {
            _password = password;
        }

        public static PasswordNode Create(IKeyProvider keyProvider, string password) =>
            new PasswordNode(new EncryptedString(keyProvider, password));

        [JsonIgnore]
        public string Password => _password.Value;

        [CustomTypeScriptType("'passwordNode'")] public string TemplateName => "passwordNode";

        public IEnumerable<ISummaryNode> Children { get { yield break; } }

        public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return this;
        }
    }
}
