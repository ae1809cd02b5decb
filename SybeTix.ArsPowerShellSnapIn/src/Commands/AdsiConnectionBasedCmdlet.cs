/*
 * An abstract base for cmdlets that work over a directory connection, supplying shared helpers.
 * Confirmation helpers format localized messages for create, move and rename. Identity helpers
 * resolve parameters to DNs or directory objects. Membership and attribute checks run base-scoped
 * directory searches. GetControls turns the Control hashtable into request controls. Each helper
 * resolves its services from GetContainer() on every call, so the helpers share no state of their
 * own.
 */
using Microsoft.Practices.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets;
using SybeTix.ArsPowerShellSnapIn.UI;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    
    public abstract class AdsiConnectionBasedCmdlet : ConnectionAwareCmdlet
    {
        /// <summary>
        /// The same formatted text is passed as both the verbose description and the confirmation
        /// warning.
        /// </summary>
        protected bool ShouldProcessCreation(string objectClass, string name, string dn)
        {
            var warning = string.Format(StringTable.ShouldProcessWarningForCreation, objectClass, name, dn);
            return ShouldProcess(warning, warning, StringTable.ShouldProcessCaption);
        }

        protected bool ShouldProcessMove(string objectClass, string oldDnOfObject, string dnOfNewParentContainer)
        {
            // The old DN is parsed so that the message can show the object's name and its current
            // parent separately from the new container.
            var dn = new DistinguishedName(oldDnOfObject);
            var warning = string.Format(StringTable.ShouldProcessWarningForMove,
                objectClass, dn.Name, dn.ParentDN, dnOfNewParentContainer);
            return ShouldProcess(warning, warning, StringTable.ShouldProcessCaption);
        }

        protected bool ShouldProcessRename(string objectClass, string oldDnOfObject, string newRdn)
        {
            var dn = new DistinguishedName(oldDnOfObject);
            var nrdn = new DistinguishedName(newRdn);
            var warning = string.Format(StringTable.ShouldProcessWarningForRename,
                objectClass, dn.Name, dn.ParentDN, nrdn.Name);
            return ShouldProcess(warning, warning, StringTable.ShouldProcessCaption);
        }

        /// <summary>
        /// Select is lazy, so ToList forces resolution here; the first identity with no DN throws
        /// ObjectNotFoundException, and no partial list is returned.
        /// </summary>
        protected IEnumerable<string> GetDNListForIdentities(IEnumerable<IIdentityParameter> identities)
        {
            var identityResolver = GetContainer().Resolve<IIdentityDNResolver>();

            var resolvedIdentities = identities.Select(identityParameter =>
            {
                var identity = identityParameter.Identity;
                var dn = identityResolver.GetDN(identity);

                if (dn == null)
                {
                    throw new ObjectNotFoundException(
                        ErrorMessage.CannotResolveObjectForIdentity(identity.Value));
                }

                return dn;
            });

            return resolvedIdentities.ToList();
        }

        protected IGenericDirectoryObject GetObjectByIdentity(IIdentityParameter identityParameter)
        {
            var identityResolver = GetContainer().Resolve<IIdentityDNResolver>();
            var objectBuilder = GetContainer().Resolve<IOutputObjectBuilder>();

            // An identity that already carries an object, such as one bound from the pipeline, is
            // returned as is, without a directory lookup.
            if (identityParameter.Object != null)
            {
                return identityParameter.Object;
            }
            else
            {
                var identity = identityParameter.Identity;
                var dn = identityResolver.GetDN(identity);

                if (dn == null)
                {
                    
                    throw new ObjectNotFoundException(
                        ErrorMessage.CannotResolveObjectForIdentity(identity.Value));
                }

                return objectBuilder.Build(dn);
            }
        }

        /// <summary>
        /// ToList makes resolution eager; the first failing identity throws from
        /// GetObjectByIdentity.
        /// </summary>
        protected IEnumerable<IGenericDirectoryObject> GetObjectListForIdentities(IEnumerable<IIdentityParameter> identities)
        {
            var resolvedIdentities = identities.Select(identityParameter =>
            {
                return GetObjectByIdentity(identityParameter);
            });

            return resolvedIdentities.ToList();
        }

        /// <summary>
        /// Returns true when a base-scoped search on sourceDN matches the filter
        /// attributeName=targetDN. The target DN is escaped first because it becomes an LDAP filter
        /// value. The backslash must be replaced first so that the escapes added afterwards are not
        /// escaped again. For example, "CN=a(b)" becomes "CN=a\28b\29".
        /// </summary>
        bool AttributeContainsDN(string sourceDN, string attributeName, string targetDN)
        {
            var directory = GetContainer().Resolve<IDirectory>();
            var escapedDN = targetDN
                .Replace("\\", "\\5c")
                .Replace("(", "\\28")
                .Replace(")", "\\29")
                .Replace("*", "\\2a")
                .Replace("/", "\\2f");

            using (var o = directory.FastBindToObject(sourceDN))
            using (var searcher = o.GetSearcher())
            {
                searcher.SearchScope = System.DirectoryServices.SearchScope.Base;
                searcher.Filter = LdapFilter.AttributeEqual(attributeName, escapedDN).Evaluate();

                if (searcher.FindOne() != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With no SID, only the member DN values are compared. With a SID, an attribute-scoped
        /// query over the group's member values looks for an object whose objectSid matches; the DN
        /// comparison runs only when that query finds nothing.
        /// </summary>
        protected bool ObjectIsMemberOf(string groupDN, IGenericDirectoryObject member)
        {
            if (member.Sid == null)
            {
                return AttributeContainsDN(groupDN, "member", member.DN);
            }
            else
            {
                var directory = GetContainer().Resolve<IDirectory>();

                using (var o = directory.FastBindToObject(groupDN))
                using (var searcher = o.GetSearcher())
                {
                    searcher.SearchScope = System.DirectoryServices.SearchScope.Base;
                    searcher.AttributeScopeQuery = "member";
                    searcher.Filter = LdapFilter.AttributeEqual("objectSid", member.Sid).Evaluate();

                    return searcher.FindOne() != null || AttributeContainsDN(groupDN, "member", member.DN);
                }
            }
        }

        /// <summary>
        /// Domain DNs are lowercased and compared by substring in both directions. Equal domains
        /// return true, and so does "dc=child,dc=corp,dc=com" against "dc=corp,dc=com".
        /// </summary>
        protected static bool IsParentChild(string objectDN1, string objectDN2)
        {
            var dn1 = new DistinguishedName(objectDN1);
            var dn2 = new DistinguishedName(objectDN2);

            var domainDN1 = dn1.DomainDN.ToLower();
            var domainDN2 = dn2.DomainDN.ToLower();

            return domainDN1.Contains(domainDN2) || domainDN2.Contains(domainDN1);
        }

        /// <summary>
        /// True when the PSO's msDS-PSOAppliesTo contains objectDN, using the same escaped
        /// base-scoped search.
        /// </summary>
        protected bool PsoIsAppliedToObject(string psoDN, string objectDN)
        {
            return AttributeContainsDN(psoDN, "msDS-PSOAppliesTo", objectDN);
        }

        /// <summary>
        /// A null table returns an empty sequence without the Active Roles requirement check; any
        /// non-null table, even an empty one, runs the check first.
        /// </summary>
        protected IEnumerable<IControl> GetControls(Hashtable ht)
        {
            if (ht == null)
            {
                return Enumerable.Empty<IControl>();
            }

            var requirementsValidator = GetContainer().Resolve<IRequirementsValidator>();
            requirementsValidator.ActiveRolesServer(ParameterId.Control);

            // Null values and values whose ToString is empty both become the string "null". For
            // example, @{A=$null; B=''; C=5} gives A="null", B="null" and C="5". The query is
            // lazy, so new ControlImpl objects are created each time it is enumerated.
            var controls = ht
            .Cast<DictionaryEntry>()
            .Select(de => new { de, value = de.Value ?? "null" })
            .Select(a => new { a.de, strValue = a.value.ToString() })
            .Select(a => new { a.de, a.strValue, finalValue = string.IsNullOrEmpty(a.strValue) ? "null" : a.strValue })
            .Select(a => new ControlImpl
            {
                Name = a.de.Key.ToString(),
                Value = a.finalValue
            });

            return controls;
        }
    }
}
