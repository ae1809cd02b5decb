/*
 * Describes an object type by an LdapFilter, its default and full attribute lists, and a Validate
 * check.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public interface ITypeDescriptor
    {
        LdapFilter Filter { get; }

        IEnumerable<string> DefaultAttributes { get; }
        IEnumerable<string> AllAttributes { get; }

        void Validate();
    }
}
