/*
 * Makes a name unique against a set of other names, either keeping spaces or leaving them out.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Workers
{
    public interface IUniqueNameGenerator
    {
        string MakeUniqueWithSpaces(string originalName, IEnumerable<string> otherNames);
        string MakeUniqueWithSpaces(string originalName, HashSet<string> otherNames);
        string MakeUniqueWithoutSpaces(string originalName, IEnumerable<string> otherNames);
        /// <summary>
        /// Only the variants that keep spaces offer a maxLength cap, taking the other names either
        /// as a sequence or as a HashSet.
        /// </summary>
        string MakeUniqueWithSpaces(string originalName, IEnumerable<string> otherNames, int maxLength);
        string MakeUniqueWithSpaces(string originalName, HashSet<string> otherNames, int maxLength);
    }
}
