/*
 * These exceptions are thrown when a script lacks the Alter's database ID or its Database element.
 * The abstract base lets callers catch both at once.
 */
using System;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Merging;

public abstract class MergeXmlElementNotFoundException : Exception
{
    protected MergeXmlElementNotFoundException()
    {
    }
}

public class DatabaseXmlElementNotFoundException : MergeXmlElementNotFoundException
{
    public DatabaseXmlElementNotFoundException()
    {
    }
}

public class ObjectXmlElementNotFoundException : MergeXmlElementNotFoundException
{
    public ObjectXmlElementNotFoundException()
    {
    }
}
