/*
 * Nested exception description in which each inner exception is another ExceptionDto;
 * InnerExceptions starts as an empty array, so it is non-null unless set to null.
 */
namespace Pelvazo.DataSourceProcess.Host.Api.Dto
{
    public class ExceptionDto
    {
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public string ExceptionType { get; set; }
        public bool IsAggregateException { get; set; }
        public bool IsRetryableException { get; set; }
        public ExceptionDto[] InnerExceptions { get; set; } = new ExceptionDto[0];
    }
}
