/*
 * Read-only view of one attribute change in a request: name, server operation and type, string
 * values, and an encrypted flag.
 */
using System;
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
