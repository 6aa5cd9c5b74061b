/*
 * Shared types for JSON conversion: parse-context conditions, member metadata and delegates that
 * import, export or create wrappers.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }

    // Delegates
    internal delegate object ImporterFunc (object input);
    /// <summary>
    /// The generic delegates are public, while the object-based ones are internal.
    /// </summary>
    public delegate TValue ImporterFunc<TJson,TValue>(TJson input);

    internal delegate void        ExporterFunc (object obj, JsonWriter writer);
    public delegate void                ExporterFunc<T> (T obj, JsonWriter writer);

    public delegate IJsonWrapper WrapperFactory ();
}
