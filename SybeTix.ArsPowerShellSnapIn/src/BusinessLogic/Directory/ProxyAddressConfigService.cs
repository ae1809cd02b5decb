/*
 * Reads cmdlet parameters from a parameter collection and turns them into the inputs the proxy
 * address cmdlets work on: the starting set of pending changes, a single address to add, replace
 * and remove patterns, and client-side and LDAP search filters. One parser instance is created
 * with the service and handed to the ProxyAddressChanges it builds, so the parsing used here and
 * the attribute reading and writing done at save time use the same object. Each method looks up
 * its parameters by ParameterId and mostly casts the values directly, so a value of an unexpected
 * type fails with an invalid cast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    /// <summary>
    /// Turns cmdlet parameters into proxy address edits, patterns and search filters.
    /// </summary>
    class ProxyAddressConfigService : IProxyAddressConfigService
    {
        /// <summary>
        /// Shared by GetAddressToAdd for parsing and passed into new change sets, which use it to
        /// read and write the proxyAddresses attribute.
        /// </summary>
        readonly ProxyAddressParser parser = new ProxyAddressParser();

        /// <summary>
        /// Resolves where a chain of edits starts, either a fresh object or pending changes from an
        /// earlier command; throws when neither parameter is supplied.
        /// </summary>
        IProxyAddressChanges IProxyAddressConfigService.GetCurrentProxyAddresses(IParameterCollection parameters)
        {
            var inputObjectParam = parameters.Get(ParameterId.DirectoryObject);
            // An object given directly takes precedence over changes passed along the pipeline.
            if (!inputObjectParam.IsEmpty)
            {
                var inputObject = (IGenericDirectoryObject)inputObjectParam.Value;
                // Null addresses mean the changes start from the object's stored proxyAddresses.
                return new ProxyAddressChanges(inputObject, this.parser, null);
            }
            var changesUIParam = parameters.Get(ParameterId.CurrentAddresses);
            if (!changesUIParam.IsEmpty)
            {
                // The wrapped changes are returned as they are, so a further edit builds on every
                // pending edit made earlier in the pipeline rather than on the stored attribute.
                return ((ProxyAddressChangesUI)changesUIParam.Value).Changes;
            }

            // Reached only when both the directory object and the current addresses parameters are
            // empty.
            throw new ArgumentException("Missing mandatory parameter.");
        }

        /// <summary>
        /// Builds one parsed address from the ProxyAddress text, then applies the primary flag and
        /// any type override in that order.
        /// </summary>
        IProxyAddress IProxyAddressConfigService.GetAddressToAdd(IParameterCollection parameters)
        {
            var proxyAddressParam = parameters.Get(ParameterId.ProxyAddress);
            if (proxyAddressParam.IsEmpty)
            {
                throw new ArgumentException("Missing mandatory parameter 'ProxyAddress'");
            }

            // The typed prefix gives the type, smtp when there is none; an explicit type or custom
            // type below overrides it, the custom type winning when both are given.
            var proxyAddress = this.parser.Parse(proxyAddressParam.Value as string);

            var primaryAddressParam = parameters.Get(ParameterId.PrimaryAddress);
            // The primary flag comes only from the parameter; uppercase in the typed prefix does
            // not make it primary.
            proxyAddress = primaryAddressParam.IsEmpty
                               ? proxyAddress.MakeSecondary()
                               : ((bool)primaryAddressParam.Value
                                      ? proxyAddress.MakePrimary()
                                      : proxyAddress.MakeSecondary());

            // The enum member's name becomes the new prefix, for example ProxyAddressType.X400
            // gives the prefix "X400".
            var proxyAddressTypeParam = parameters.Get(ParameterId.ProxyAddressType);
            if (!proxyAddressTypeParam.IsEmpty)
            {
                var proxyAddressType = ((ProxyAddressType)proxyAddressTypeParam.Value).ToString();
                proxyAddress = proxyAddress.ChangeType(proxyAddressType);
            }
            var proxyAddressCustomTypeParam = parameters.Get(ParameterId.ProxyAddressCustomType);
            if (!proxyAddressCustomTypeParam.IsEmpty)
            {
                var proxyAddressType = (string)proxyAddressCustomTypeParam.Value;
                proxyAddress = proxyAddress.ChangeType(proxyAddressType);
            }

            return proxyAddress;
        }

        /// <summary>
        /// Its three fields line up with the fromPattern, toPattern and makePrimary arguments of
        /// ReplaceProxyAddresses on the changes object.
        /// </summary>
        ReplacePatterns IProxyAddressConfigService.GetReplacePatterns(IParameterCollection parameters)
        {
            var fromParam = parameters.Get(ParameterId.FromPattern);
            var source = (string)fromParam.Value;

            var toParam = parameters.Get(ParameterId.ToPattern);
            // Without a target pattern the source is reused, so only the primary selection
            // changes.
            var target = toParam.IsEmpty ? source : (string)toParam.Value;

            var primaryParam = parameters.Get(ParameterId.PrimaryAddress);
            // Defaults to false when the parameter is absent, so a replace leaves primary flags
            // alone unless asked.
            bool makePrimary = !primaryParam.IsEmpty && (bool)primaryParam.Value;

            return new ReplacePatterns
                       {
                           SourcePattern = source,
                           TargetPattern = target,
                           MakePrimary = makePrimary
                       };
        }

        /// <summary>
        /// The ProxyAddress text is returned without parsing, so it keeps its wildcard characters
        /// and is matched against each address's raw value, prefix included.
        /// </summary>
        string IProxyAddressConfigService.GetRemovePattern(IParameterCollection parameters)
        {
            var proxyAddressParam = parameters.Get(ParameterId.ProxyAddress);
            var pattern = (string)proxyAddressParam.Value;
            return pattern;
        }

        /// <summary>
        /// Primary and secondary lists each get their own ProxyAddressFilter, told apart by the
        /// boolean passed in (true for primary, false for secondary), and are then combined into
        /// one composite filter.
        /// </summary>
        public IClientSideFilter GetClientSideFilter(IParameterCollection parameters)
        {
            var primaryAddressesParam = parameters.Get(ParameterId.PrimaryProxyAddress);
            var secondaryAddressesParam = parameters.Get(ParameterId.SecondaryProxyAddress);

            // An absent parameter gives an empty filter, so it places no condition on the result.
            IClientSideFilter primaryFilter = primaryAddressesParam.IsEmpty
                                                  ? ClientSideFilter.Empty
                                                  : new ProxyAddressFilter((IEnumerable<string>)primaryAddressesParam.Value, true);

            IClientSideFilter secondaryFilter = secondaryAddressesParam.IsEmpty
                                                    ? ClientSideFilter.Empty
                                                    : new ProxyAddressFilter((IEnumerable<string>)secondaryAddressesParam.Value, false);

            var clientSideFilter = new CompositeClientSideFilter(primaryFilter, secondaryFilter);
            return clientSideFilter;
        }

        public LdapFilter GetLdapFilter(IParameterCollection parameters)
        {
            // A parameter given with a null value becomes one empty string, which selects objects
            // with no proxyAddresses at all.
            Func<ParameterValue, IEnumerable<string>> getValues =
                p => !p.IsEmpty
                         ? (IEnumerable<string>)p.Value ?? new[] { string.Empty }
                         : new string[] { };

            // An empty string supplied explicitly in a list takes the same branch as a null value
            // and matches objects lacking the attribute.
            Func<string, LdapFilter> getFilter =
                addr => string.IsNullOrEmpty(addr)
                            ? LdapFilter.Not(LdapFilter.AttributeEqual("proxyAddresses", "*"))
                            : LdapFilter.AttributeEqual("proxyAddresses", addr);

            Func<ParameterValue, LdapFilter> makeFilter = p =>
                                                              {
                                                                  // An absent parameter yields no values, so
                                                                  // makeFilter returns LdapFilter.Empty for it instead
                                                                  // of an empty OR.
                                                                  var values = getValues(p);
                                                                  // Values of one parameter are ORed, and the three
                                                                  // parameters are ANDed together.
                                                                  return values.Any()
                                                                             ? LdapFilter.Or(values.Aggregate(new List
                                                                                                                  <LdapFilter
                                                                                                                  >(),
                                                                                                              (lst, addr) =>
                                                                                                                  {
                                                                                                                      // Builds one equality or absence test per value,
                                                                                                                      // keeping the order in which the values were given.
                                                                                                                      lst.Add
                                                                                                                          (getFilter
                                                                                                                               (addr));
                                                                                                                      return
                                                                                                                          lst;
                                                                                                                  }))
                                                                             : LdapFilter.Empty;
                                                              };

            // ProxyAddress adds conditions only to this LDAP filter, while the primary and
            // secondary parameters appear here and also in GetClientSideFilter.
            var allAddressesParam = parameters.Get(ParameterId.ProxyAddress);
            var primaryAddressesParam = parameters.Get(ParameterId.PrimaryProxyAddress);
            var secondaryAddressesParam = parameters.Get(ParameterId.SecondaryProxyAddress);

            var filter = LdapFilter.And(makeFilter(allAddressesParam),
                                        makeFilter(primaryAddressesParam),
                                        makeFilter(secondaryAddressesParam));
            return filter;
        }
    }
}
