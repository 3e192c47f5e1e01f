namespace GarmeFen.Core.Contents.XmlSerialization
{
    using System;

    /// <summary>
    /// Names the content type a resource class is stored and exported under
    /// (e.g. <c>[ContentType("SolutionResource")]</c>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ContentTypeAttribute : Attribute
    {
        public ContentTypeAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
