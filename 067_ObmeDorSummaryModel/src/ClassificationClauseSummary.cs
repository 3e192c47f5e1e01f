using System;
using System.Collections.Generic;
using System.Text;

namespace ObmeDor.SummaryModel
{
  /// <summary>
  /// Represents a logical Classification clause summary.
  /// </summary>
  public abstract record ClassificationClauseSummary
{
    /// <summary>
    /// Create a copy of another summary.
    /// </summary>
    /// <param name="original">Summary to copy</param>
    protected ClassificationClauseSummary( ClassificationClauseSummary original ) { }

    /// <summary>
    /// Create an empty instance of the class
    /// </summary>
    protected ClassificationClauseSummary( ) { }

    #region Object Protocol
    /// <inheritdoc/>
    public override string ToString( )
    {
        StringBuilder builder = new StringBuilder( ) ;

        builder.Append( "ClassificationClauseSummary" ) ;

        // This opening already ends in a space, so an empty body needs no extra one before the
        // closing brace.
        builder.Append( " { " ) ;
        // Derived summaries write their members here. The closing space is added only when
        // something was written, so an empty summary prints "ClassificationClauseSummary { }", and
        // one whose members print as X prints "ClassificationClauseSummary { X }".
        if( PrintMembers( builder ) )
        {
            builder.Append( ' ' ) ;
        }
        builder.Append( '}' ) ;

        return builder.ToString( ) ;
    }

    /// <summary>
    /// Indicates whether or not there are any printable members in this Clause Summary
    /// </summary>
    /// <param name="builder">Builder the members are written to</param>
    /// <returns>True if any members were written.</returns>
    protected virtual bool PrintMembers( StringBuilder builder ) => false ;

    /// <inheritdoc/>
    public override int GetHashCode( ) => EqualityComparer<Type>.Default.GetHashCode( EqualityContract ) ;

    /// <summary>
    /// Compare's one ClassificationClauseSummary to another.
    /// </summary>
    /// <param name="other">Other object to be compared</param>
    /// <returns>True if the two summaries are identical.</returns>
    public virtual bool Equals( ClassificationClauseSummary? other ) => ( (object)this == other ) || ( other is not null ) && ( EqualityContract == other.EqualityContract ) ;
    #endregion
}
}
