using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    /// <summary>
    /// Describes an object type for searches: its LDAP filter, its default and full attribute
    /// lists, and a Validate check.
    /// </summary>
    public interface ITypeDescriptor
    {
        LdapFilter Filter { get; }
        IEnumerable<string> DefaultAttributes { get; }
        IEnumerable<string> AllAttributes { get; }
        void Validate();
    }
}
