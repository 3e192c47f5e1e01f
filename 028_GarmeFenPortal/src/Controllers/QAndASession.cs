/*
 * Carries a Q&A session's details to TypeScript, where the end time and duration are both
 * optional.
 */
using System;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

[UsedInTypeScript]
public record QAndASession(
    string Title, 
    DateTime Start, 
    DateTime? End, 
    TimeSpan? Duration, 
    string Location, 
    string Description, 
    string JoinLink);
