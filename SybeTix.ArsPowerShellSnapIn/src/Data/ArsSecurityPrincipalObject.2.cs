/*
 * Represents a security principal read from the directory, resolving its SID, account name and
 * token groups lazily and caching each in a field. The SID comes from the objectSid bytes, the
 * account name is translated from that SID, and the token groups are SIDs turned into directory
 * objects through the connection.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsSecurityPrincipalObject : LegacyDirectoryObject
    {
        private string                          _accountName;
        private SecurityIdentifier              _sid;
        private List<ArsSecurityPrincipalObject> _tokenGroups;

        public ArsSecurityPrincipalObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
            : base(environment, connection, directoryObject, searchResult)
        {
        }

        public virtual string AccountName
        {
            get
            {
                if (_accountName == null)
                {
                    // The Sid read is inside the try, so a failure to parse objectSid falls back
                    // to the DN just as a failed translation does; either result is cached, so
                    // translation is tried only once.
                    try
                    {
                        var ntacct = (NTAccount)Sid.Translate(typeof(NTAccount));
                        _accountName = ntacct.Value;
                    }
                    catch (Exception)
                    {
                        _accountName = DN;
                    }
                }
                return _accountName;
            }
        }

        public override SecurityIdentifier Sid
        {
            get
            {
                if (_sid == null)
                {
                    var sidBytes = (byte[])GetAttributeValue("objectSid");
                    _sid = new SecurityIdentifier(sidBytes, 0);
                }
                return _sid;
            }
        }

        public IEnumerable<ArsSecurityPrincipalObject> TokenGroups
        {
            get
            {
                if (_tokenGroups == null)
                {
                    // The list is assigned before the attribute is read, so an absent tokenGroups
                    // value caches an empty list and is not read again.
                    _tokenGroups = new List<ArsSecurityPrincipalObject>();
                    object value = GetAttributeValue("tokenGroups");
                    if (value != null)
                    {
                        var byteValues = new List<object>();
                        // The attribute may come back as a single byte array or as an array of
                        // them; both cases are gathered into one list.
                        if (value is object[])
                        {
                            object[] values = value as object[];
                            byteValues.AddRange(values);
                        }
                        else
                        {
                            byteValues.Add(value);
                        }
                        foreach (var v in byteValues)
                        {
                            var sid    = new SecurityIdentifier((byte[])v, 0);
                            var iid    = IdentityParameter.FromSid(sid);
                            var object_ = Connection.LookupObject(iid);
                            // A SID that resolves to nothing or to a non-principal object is
                            // wrapped as an unknown SID, so the list holds one entry per SID in
                            // the attribute.
                            var secObj = object_ as ArsSecurityPrincipalObject ?? new ArsUnknownSidObject(Environment, Connection, sid);
                            _tokenGroups.Add(secObj);
                        }
                    }
                }
                return _tokenGroups;
            }
        }
    }
}
