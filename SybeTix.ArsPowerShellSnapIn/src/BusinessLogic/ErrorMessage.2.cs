/*
 * Produces user-facing error text by filling a single argument into a StringTable template with
 * string.Format. Each member covers one lookup failure, such as an ambiguous or unresolvable
 * identity, or an unknown class or attribute name.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public static class ErrorMessage
    {
        public static string AmbiguousIdentity(string identity)
        {
            return string.Format(StringTable.E_AMBIGUOUS_IDENTITY, identity);
        }

        /// <summary>
        /// Exposed as a property rather than a method because this message takes no argument and is
        /// returned unformatted.
        /// </summary>
        public static string LastKnownParentWithoutTombstone
        {
            get
            {
                return StringTable.E_LAST_KNOWN_PARENT_WITHOUT_TOMBSTONE;
            }
        }

        public static string CannotResolveObjectForIdentity(string identity)
        {
            return string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity);
        }

        public static string CannotResolveSidForIdentity(string identity)
        {
            return string.Format(StringTable.E_CANT_RESOLVE_SID, identity);
        }

        public static string CannotResolveGuidForIdentity(string identity)
        {
            return string.Format(StringTable.E_CANT_RESOLVE_GUID, identity);
        }

        public static string CanNotFindClassWithName(string className)
        {
            return string.Format(StringTable.E_CLASS_NOT_FOUND, className);
        }

        public static string CanNotFindAttributeWithName(string attributeName)
        {
            return string.Format(StringTable.E_ATTRIBUTE_NOT_FOUND, attributeName);
        }
    }
}
