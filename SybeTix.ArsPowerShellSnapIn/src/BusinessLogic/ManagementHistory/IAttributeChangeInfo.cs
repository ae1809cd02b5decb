/*
 * Describes one attribute change: its name, the server operation and attribute type, its values as
 * strings, and an encryption flag.
 */
using System.Collections.Generic;
using SybeTixServer;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IAttributeChangeInfo
    {
        string Name { get; }
        ArsAttributeOperation Operation { get; }
        ArsAttributeType Type { get; }
        IEnumerable<string> Values { get; }
        bool Encrypted { get; }
    }
}
