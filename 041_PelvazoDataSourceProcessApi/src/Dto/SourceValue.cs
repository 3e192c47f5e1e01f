/*
 * Value slot with one field per supported type; unset fields stay null. Date and DateTime are
 * separate DateTime fields, and Bytes is an array, not a nullable.
 */
using System;

namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class SourceValue
    {
        public float? Float { get; set; }
        public Guid? Guid { get; set; }
        public byte[] Bytes { get; set; }
        public decimal? Decimal { get; set; }
        public long? Long { get; set; }
        public int? Integer { get; set; }
        public double? Double { get; set; }
        public DateTime? Date { get; set; }
        public bool? Boolean { get; set; }
        public DateTime? DateTime { get; set; }
        public string String { get; set; }
    }
}
