namespace GarmeFen.Core
{
    /// <summary>
    /// The brand whose e-mails (subject and body) the portal sends (branding parameters: the stored branding
    /// settings or the embedded branding configuration, read by name). The modeller's notifier (068) names the
    /// two brands in lower case; the portal (028) writes Pelvazo for the same first brand.
    /// </summary>
    public enum EmailTemplate
    {
        pelvazo,
        belmevel,
        Pelvazo = pelvazo
    }
}
