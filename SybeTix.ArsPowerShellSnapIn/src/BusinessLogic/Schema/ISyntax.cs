/*
 * Declares an attribute syntax: its name, a user-friendly conversion of a value, and string
 * serialization in both directions.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    public interface ISyntax
    {
        string Name { get; }
        object ToUserFriendlyForm(String name, Object value);
        string Serialize(object value);
        object Deserialize(string value);
    }
}
