/*
 * Returns a copy of print settings with orientation, page size and margins taken from print
 * options, keeping every other property.
 */
namespace GarmeFen.Resources.CellSets.SerializationModel;

using GarmeFen.Resources.Printing;


public static class PrintOptionsConverter {
    public static T WithPrintOptions<T> ( this T summary, PrintOptions options ) where T : PrintSettings {
        // The with expression clones through the runtime type, so casting back to T keeps the
        // caller's derived record, and the original is left unchanged.
        T result = (T) ( (PrintSettings) summary with {         // clone via record copy
        Orientation = options.Orientation,
        PageSize    = options.PageSize,
        Margins     = new PrintMargins {
            Top    = options.Margins.Top,
            Right  = options.Margins.Right,
            Bottom = options.Margins.Bottom,
            Left   = options.Margins.Left,
        } } );
        return result;
    }
}
