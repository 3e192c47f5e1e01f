using System;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

// Moved here unchanged from CellSetViewBase.cs (which waits on many other types) so that
// EventHandlingOptionProvider, which catches it, can build on its own.
public class DebugMdxException : Exception
{
    public DebugMdxException(string mdx) : base(mdx) { }
}
