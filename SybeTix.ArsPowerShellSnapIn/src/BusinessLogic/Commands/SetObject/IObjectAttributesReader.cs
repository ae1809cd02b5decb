/*
 * Reads an IObjectAttributesParameter into a flat sequence of IAttribute values, the same element
 * type that ISetObjectConfig.ObjectAttributes exposes.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface IObjectAttributesReader
    {
        IEnumerable<IAttribute> Read(IObjectAttributesParameter objectAttributes);
    }
}
