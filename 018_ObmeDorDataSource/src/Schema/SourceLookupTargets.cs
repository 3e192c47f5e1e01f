using System.Collections.Generic;

namespace ObmeDor.DataSource.Schema;

/// <summary>
/// A lookup target whose name and caption are fixed text.
/// </summary>
public class SourceLookupTarget : ISourceLookupTarget
{
    public SourceLookupTarget(IEnumerable<FixedSourceLookupTargetNamePart> nameParts, IEnumerable<FixedSourceLookupTargetNamePart> captionParts)
    {
        NameParts = nameParts;
        CaptionParts = captionParts;
    }

    public IEnumerable<FixedSourceLookupTargetNamePart> NameParts { get; }

    public IEnumerable<FixedSourceLookupTargetNamePart> CaptionParts { get; }

    public T Accept<T>(ISourceLookupTargetVisitor<T> visitor) => visitor.Visit(this);
}

/// <summary>
/// A lookup target whose name and caption are built from the value columns' names and captions.
/// </summary>
public class NameColumnSourceLookupTarget : ISourceLookupTarget
{
    public NameColumnSourceLookupTarget(IEnumerable<ISourceLookupTargetNamePart> nameParts, IEnumerable<ISourceLookupTargetNamePart> captionParts, IEnumerable<SourceColumnName> valueColumnNames)
    {
        NameParts = nameParts;
        CaptionParts = captionParts;
        ValueColumnNames = valueColumnNames;
    }

    public IEnumerable<ISourceLookupTargetNamePart> NameParts { get; }

    public IEnumerable<ISourceLookupTargetNamePart> CaptionParts { get; }

    public IEnumerable<SourceColumnName> ValueColumnNames { get; }

    public T Accept<T>(ISourceLookupTargetVisitor<T> visitor) => visitor.Visit(this);
}

/// <summary>
/// Fixed text.
/// </summary>
public class FixedSourceLookupTargetNamePart : ISourceLookupTargetNamePart
{
    public FixedSourceLookupTargetNamePart(string part)
    {
        Part = part;
    }

    public string Part { get; }

    public T Accept<T>(ISourceLookupTargetNamePartVisitor<T> visitor) => visitor.Visit(this);
}

/// <summary>
/// The caption of the looked-up column.
/// </summary>
public class CaptionSourceLookupTargetNamePart : ISourceLookupTargetNamePart
{
    public T Accept<T>(ISourceLookupTargetNamePartVisitor<T> visitor) => visitor.Visit(this);
}

/// <summary>
/// The name of the looked-up column.
/// </summary>
public class NameSourceLookupTargetNamePart : ISourceLookupTargetNamePart
{
    public T Accept<T>(ISourceLookupTargetNamePartVisitor<T> visitor) => visitor.Visit(this);
}
