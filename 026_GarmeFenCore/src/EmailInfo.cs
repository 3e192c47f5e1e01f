/*
 * Describes an outgoing email as either literal HTML content or a template code with JSON data,
 * and both kinds share a sender and recipient lists. The base class keeps To and Cc in private
 * lists that drop empty addresses as they are added, and exposes them read-only as live views.
 * Consumers branch on the two kinds through Match, which calls exactly one of two handlers and
 * throws for anything else.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Core;

public abstract class EmailInfo
{
    /// <summary>
    /// To exposes this list itself, so later AddTo or ClearTo calls show up in any enumerable
    /// already handed out.
    /// </summary>
    private readonly List<string> _to = new List<string>();
    private readonly List<string> _cc = new List<string>();

    /// <summary>
    /// A null or empty to leaves To empty instead of failing, because AddTo skips it.
    /// </summary>
    protected EmailInfo(string from, string to, string cc = null)
    {
        From = from;
        AddTo(to);
        if (cc != null)
            AddCc(cc);
    }

    protected EmailInfo(string from, IEnumerable<string> to, IEnumerable<string> cc = null)
    {
        From = from;
        to.ForEach(AddTo);
        if (cc != null)
            cc.ForEach(AddCc);
    }

    public string From { get; set; }

    public IEnumerable<string> To => _to;

    public IEnumerable<string> Cc => _cc;

    public void ClearTo()
    {
        _to.Clear();
    }

    public void AddTo(string to)
    {
        // Empty addresses are skipped silently, while duplicates are kept.
        if (to.IsNotEmpty())
            _to.Add(to);
    }

    public void ClearCc()
    {
        _cc.Clear();
    }

    public void AddCc(string cc)
    {
        if (cc.IsNotEmpty())
            _cc.Add(cc);
    }

    /// <summary>
    /// From is not counted; only To and Cc entries matter.
    /// </summary>
    public bool AnyRecipients()
    {
        return To.Any() || Cc.Any();
    }
}

public class ContentBasedEmailInfo : EmailInfo
{
    public ContentBasedEmailInfo(
        IEnumerable<string> to,
        string subject,
        string messageHtml,
        string from,
        IReadOnlyCollection<IFile> attachments = null,
        IEnumerable<IBlob> images = null,
        IEnumerable<string> cc = null)
        : base(from, to, cc)
    {
        Subject = subject;
        MessageHtml = messageHtml;
        Attachments = attachments;
        Images = images;
    }

    /// <summary>
    /// Wraps the single address in a one-element collection, and an empty one is still filtered out
    /// by the base.
    /// </summary>
    public ContentBasedEmailInfo(
        string to,
        string subject,
        string messageHtml,
        string from,
        IReadOnlyCollection<IFile> attachments = null,
        IEnumerable<IBlob> images = null,
        IEnumerable<string> cc = null)
        : this([to], subject, messageHtml, from, attachments, images, cc)
    {

    }

    public string Subject { get; set; }
    public string MessageHtml { get; set; }
    public IReadOnlyCollection<IFile> Attachments { get; set; }
    public IEnumerable<IBlob> Images { get; set; }
}

public class TemplateBasedEmailInfo : EmailInfo
{
    /// <summary>
    /// Here from comes first, whereas ContentBasedEmailInfo takes it fourth, so positional
    /// arguments cannot be moved between the two kinds.
    /// </summary>
    public TemplateBasedEmailInfo(
        string from,
        string to,
        string templateCode,
        JObject templateData = null,
        string cc = null,
        IReadOnlyCollection<IFile> attachments = null,
        IEnumerable<IBlob> images = null)
        : base(from, to, cc)
    {
        TemplateCode = templateCode;
        TemplateData = templateData;
        Attachments = attachments;
        Images = images;
    }

    public TemplateBasedEmailInfo(
        string from,
        IEnumerable<string> to,
        string templateCode,
        JObject templateData = null,
        IEnumerable<string> cc = null,
        IReadOnlyCollection<IFile> attachments = null,
        IEnumerable<IBlob> images = null)
        : base(from, to, cc)
    {
        TemplateCode = templateCode;
        TemplateData = templateData;
        Attachments = attachments;
        Images = images;
    }

    public string TemplateCode { get; set; }
    public JObject TemplateData { get; set; }
    public IReadOnlyCollection<IFile> Attachments { get; set; }
    public IEnumerable<IBlob> Images { get; set; }
}

public static class EmailInfoExtensions
{
    [Pure]
    public static T Match<T>(this EmailInfo info,
        [InstantHandle] Func<ContentBasedEmailInfo, T> content,
        [InstantHandle] Func<TemplateBasedEmailInfo, T> template)
    {
        // A null info matches neither type pattern and falls to the discard arm, so it throws
        // ArgumentOutOfRangeException too.
        return info switch
        {
            ContentBasedEmailInfo contentBasedInfo => content(contentBasedInfo),
            TemplateBasedEmailInfo templateBasedInfo => template(templateBasedInfo),
            _ => throw new ArgumentOutOfRangeException(nameof(info)),
        };
    }
}
