namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    /// <summary>
    /// Fills StringTable messages through string.Format. Each table entry decides where the
    /// identity or name appears.
    /// </summary>
    public static class ErrorMessage
    {
        public static string AmbiguousIdentity(string identity)
        {
            return string.Format(StringTable.E_AMBIGUOUS_IDENTITY, identity);
        }

        /// <summary>
        /// Fixed message with no argument.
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

        /// <summary>
        /// Gets an error message indicating the class name could not be resolved as a valid class in the directory.
        /// </summary>
        public static string CanNotFindClassWithName(string className)
        {
            return string.Format(StringTable.E_CLASS_NOT_FOUND, className);
        }

        /// <summary>
        /// Gets an error message indicating the attribute name could not be resolved as a valid attribute in the directory is invalid.
        /// </summary>
        public static string CanNotFindAttributeWithName(string attributeName)
        {
            return string.Format(StringTable.E_ATTRIBUTE_NOT_FOUND, attributeName);
        }
    }
}
