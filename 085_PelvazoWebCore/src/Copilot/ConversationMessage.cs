/*
 * A chat message that cannot change after construction apart from its additional data: a role, a
 * content string, its content type and the MIME type of the additional data.
 */
using System;
using Microsoft.Extensions.AI;

namespace Pelvazo.Web.Core.Copilot
{  
    public class ConversationMessage
    {
        public const string Reasoning = "reasoning:thought";
        public const string InputMessages = "InputMessages";

        /// <summary>
        /// Passes a new empty object as the additional data, so this overload never leaves
        /// AdditionalData null.
        /// </summary>
        public ConversationMessage(ChatRole role, string content, ContentType contentType, string additionalDataMimeType) : this(role, new Object(), content, contentType, additionalDataMimeType)
        {

        }

        public ConversationMessage(ChatRole role, object additionalData, string content, ContentType contentType, string additionalDataMimeType)
        {
            Role = role;
            AdditionalData = additionalData;
            Content = content;
            ContentType = contentType;
            AdditionalDataMimeType = additionalDataMimeType;
        }

        /// <summary>
        /// Settable, unlike the other members, so the additional data can be replaced after
        /// construction.
        /// </summary>
        public object AdditionalData { get; set; }

        public string AdditionalDataMimeType { get; }

        public string Content { get; }
        public ContentType ContentType { get; }


        public ChatRole Role { get; }
    }
}
