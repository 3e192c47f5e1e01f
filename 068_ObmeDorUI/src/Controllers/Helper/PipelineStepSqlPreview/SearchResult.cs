using OneOf;

namespace ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview
{
    /// <summary>
    /// Helpers that build either side of SearchResult without spelling out the concrete type.
    /// </summary>
    public static class SearchResult
    {
        public static SearchResult<T> Found<T>(T result)
        {
            return new Found<T>(result);
        }

        public static SearchResult<T> NotFound<T>()
        {
            return new NotFound<T>();
        }
    }

    /// <summary>
    /// The only cases are Found and NotFound, so Match over it needs exactly two handlers.
    /// </summary>
    public abstract class SearchResult<T> : OneOfBase<Found<T>, NotFound<T>>
    {
    }

    public class Found<T> : SearchResult<T>
    {
        public Found(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    public class NotFound<T> : SearchResult<T>
    {
    }
}
