/*
 * Three members with no explicit values, so DELETE is 0, INSERT is 1 and EQUAL is 2.
 */
using System.Net.Http;
using System.Xml.XPath;

namespace DiffMatchPatch
{
    public enum Operation
    {
        DELETE, INSERT, EQUAL
    }
}
