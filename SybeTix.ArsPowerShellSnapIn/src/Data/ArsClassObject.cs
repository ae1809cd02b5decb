/*
 * Represents a schema class entry, exposing its default security descriptor in SDDL form, its
 * default object category and its cn as the name. The class entry and default category are looked
 * up through the connection on first read and kept in fields, so repeated reads reuse one lookup.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsClassObject : ArsSchemaObject
    {
        private LegacyDirectoryObject _classEntry;
        private ArsClassObject _defaultCategory;

        internal ArsClassObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject,
            ISearchResult searchResult)
            : base(environment, connection, directoryObject, searchResult)
        {
        }

        protected LegacyDirectoryObject ClassEntry
        {
            get
            {
                // Only a non-null result is cached; if the lookup yields null, the next read looks
                // it up again.
                if (_classEntry == null)
                {
                    IdentityParameter iid = IdentityParameter.FromPseudoDN("schema/" + LdapDisplayName);
                    _classEntry = Connection.LookupObject(iid);
                }
                return _classEntry;
            }
        }

        public string DefaultSecurityDescriptorSddl
        {
            get { return (string)GetAttributeValue("defaultSecurityDescriptor"); }
        }

        public ArsClassObject DefaultObjectCategory
        {
            get
            {
                if (_defaultCategory == null)
                {
                    // When the attribute is absent nothing is cached and null is returned, so
                    // every later read repeats the attribute check.
                    string dn = (string)GetAttributeValue("defaultObjectCategory");
                    if (dn != null)
                    {
                        IdentityParameter iid = IdentityParameter.FromDN(dn);
                        // The cast assumes the object at the stored DN resolves to a class object.
                        _defaultCategory = (ArsClassObject)Connection.LookupObject(iid);
                    }
                }
                return _defaultCategory;
            }
        }

        public override string Name
        {
            get { return (string)GetAttributeValue("cn"); }
        }
    }
}
