/*
 * Describes one schema class by its name, its CN, and its mandatory, optional and naming attribute
 * lists; it is disposable like IAttributeSchema.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IClassSchema: IDisposable
    {
        string Name { get; }

        string[] MandatoryAttributes { get; }
        string[] OptionalAttributes { get; }
        string[] NamingAttributes { get; }

        string CN { get; }
    }
}
