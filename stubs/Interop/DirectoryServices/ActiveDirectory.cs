// Stand-in for System.DirectoryServices.ActiveDirectory's Domain and DirectoryContext (Windows-only in .NET): the domain of the directory stand-in.
using System;

namespace System.DirectoryServices.ActiveDirectory
{
    public enum DirectoryContextType { Domain = 0 }

    public class DirectoryContext
    {
        public DirectoryContext(DirectoryContextType contextType, string name) : this(contextType, name, null, null) { }

        public DirectoryContext(DirectoryContextType contextType, string name, string username, string password)
        {
            Name = name;
            UserName = username;
            Password = password;
        }

        public string Name { get; }
        public string UserName { get; }
        internal string Password { get; }
    }

    public class Domain
    {
        private Domain(string name) { Name = name; }

        /// <summary>The DNS name of the domain.</summary>
        public string Name { get; }

        /// <summary>Finds the domain by its DNS name in the directory: a domain object whose DN the name gives.</summary>
        public static Domain GetDomain(DirectoryContext context)
        {
            string dn = "DC=" + string.Join(",DC=", context.Name.Split('.'));
            var entry = new DirectoryEntry("LDAP://" + dn, context.UserName, context.Password, AuthenticationTypes.Secure);
            try
            {
                _ = entry.NativeObject;
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                throw new ActiveDirectoryObjectNotFoundException("The specified domain does not exist or cannot be contacted.", e);
            }
            return new Domain(context.Name);
        }

        public override string ToString() => Name;
    }

    public class ActiveDirectoryObjectNotFoundException : Exception
    {
        public ActiveDirectoryObjectNotFoundException(string message, Exception inner) : base(message, inner) { }
    }
}
