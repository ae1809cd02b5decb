/*
 * Builds a chain of edits to a directory object's proxy addresses and writes them back on Save.
 * Each edit (add, remove, replace, clear) returns a new instance with a fresh address array and
 * leaves the current one unchanged, so calls can be chained. A null array means nothing has been
 * edited, and the addresses are then read from the object's cache through the parser whenever they
 * are needed. Save checks that each address type has a primary, updates mail and
 * textEncodedOrAddress when their primary address changed, then writes proxyAddresses and saves
 * the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Text;
using System.Text.RegularExpressions;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    class ProxyAddressChanges : IProxyAddressChanges
    {
        private readonly IGenericDirectoryObject inputObject;
        private readonly IObjectCache targetObject;
        private readonly IProxyAddressParser parser;
        /// <summary>
        /// Null means no edit has been made yet, while an empty array means every address was
        /// removed; CurrentAddresses and Save treat these two cases differently.
        /// </summary>
        private readonly IProxyAddress[] currentAddresses;

        public ProxyAddressChanges(IGenericDirectoryObject inputObject, IProxyAddressParser parser, IProxyAddress[] currentAddresses)
        {
            this.inputObject = inputObject;
            this.targetObject = inputObject.Cache;
            this.parser = parser;
            this.currentAddresses = currentAddresses;
        }

        public object InputObject => this.inputObject;

        /// <summary>
        /// Re-reads and re-parses the cached proxyAddresses attribute on every access, so it
        /// reflects the cache and not the edits held here.
        /// </summary>
        public IEnumerable<IProxyAddress> InitialAddresses => this.parser.FromAttributeValue(this.targetObject.GetAttributeValue("proxyAddresses"));

        public IEnumerable<IProxyAddress> CurrentAddresses => this.currentAddresses ?? this.InitialAddresses;

        public IProxyAddressChanges Clear()
        {
            // Uses an empty array rather than null so that Save still writes, and the parser turns
            // the empty list into a null attribute value.
            return new ProxyAddressChanges(this.inputObject, this.parser, new IProxyAddress[] { });
        }

        public void Save()
        {
            // An untouched list (null) skips the write; an empty one clears every address.
            if (this.currentAddresses == null)
            {
                return;
            }

            // Upper-casing the prefix puts "smtp" and "SMTP" entries in one group, so the
            // secondary and primary addresses of a type are counted together.
            var groupedByType = this.currentAddresses.GroupBy(addr => addr.TypePrefix.ToUpper());
            var noPrimaryTypes = groupedByType.Where(g => g.Any() && !g.Any(addr => addr.Primary)).Select(g => g.Key);
            // Validation runs before any attribute is set, so a failure leaves the cache
            // untouched; for example, a lone "smtp:a@x" forms group SMTP with no primary, and the
            // exception lists "SMTP".
            if (noPrimaryTypes.Any())
            {
                // Joins the offending type keys with ", ", for example "SMTP, X400".
                var list = noPrimaryTypes.Aggregate(new StringBuilder(), (acc, t) => acc.Length == 0 ? acc.Append(t) : acc.Append(", ").Append(t)).ToString();
                var text = string.Format(StringTable.E_NO_PRIMARY_PROXY_ADDRESS, list);
                throw new ProxyAddressException(text);
            }

            var smtpAddress = this.CurrentAddresses.Where(addr => addr.Type == ProxyAddressType.SMTP && addr.Primary).Select(addr => addr.Address).FirstOrDefault();
            var origSmtpAddress = this.InitialAddresses.Where(addr => addr.Type == ProxyAddressType.SMTP && addr.Primary).Select(addr => addr.Address).FirstOrDefault();

            var smtpProxyAddress = this.CurrentAddresses.Where(addr => addr.Type == ProxyAddressType.X400 && addr.Primary).Select(addr => addr.Address).FirstOrDefault();
            var origSmtpProxyAddress = this.InitialAddresses.Where(addr => addr.Type == ProxyAddressType.X400 && addr.Primary).Select(addr => addr.Address).FirstOrDefault();
            // The comparison ignores case, so a change only in letter case does not rewrite mail;
            // if no primary SMTP address remains, mail is set to null.
            if (!string.Equals(smtpAddress, origSmtpAddress, StringComparison.InvariantCultureIgnoreCase))
            {
                targetObject.SetAttributeValue("mail", smtpAddress);
            }
            // Applies the same rule to the primary X400 address, which is written to
            // textEncodedOrAddress.
            if (!string.Equals(smtpProxyAddress, origSmtpProxyAddress, StringComparison.InvariantCultureIgnoreCase))
            {
                targetObject.SetAttributeValue("textEncodedOrAddress", smtpProxyAddress);
            }

            // proxyAddresses is set after the derived attributes, then the cache's Save is called
            // once for all of them.
            targetObject.SetAttributeValue("proxyAddresses", this.parser.ToAttributeValue(this.CurrentAddresses));
            targetObject.Save();
        }

        public IProxyAddressChanges AddProxyAddress(IProxyAddress proxyAddress)
        {
            var result = this.CurrentAddresses;
            // Asking for a primary promotes the existing address with the same raw value (ignoring
            // case) and demotes every other address with the same prefix.
            if (proxyAddress.Primary)
            {
                // make it primary
                result = result.Select(addr => new
                {
                    orig = addr,
                    newAddr = string.Equals(addr.RawValue, proxyAddress.RawValue, StringComparison.InvariantCultureIgnoreCase)
                                  ? addr.MakePrimary()
                                  : (string.Equals(addr.TypePrefix, proxyAddress.TypePrefix, StringComparison.InvariantCultureIgnoreCase)
                                  ? addr.MakeSecondary()
                                  : addr)
                }).Select(a => a.newAddr);
            }

            // The address already exists, so only the primary change applies and no duplicate is
            // appended.
            if (this.CurrentAddresses.Any(a => string.Equals(a.RawValue, proxyAddress.RawValue, StringComparison.InvariantCultureIgnoreCase)))
            {
                return new ProxyAddressChanges(this.inputObject, this.parser, result.ToArray());
            }

            // if it is the first address of this type, it will be primary
            var addressToAdd = proxyAddress;
            // For example, adding "smtp:b@x" to a list that holds only X400 addresses makes it
            // primary, because no SMTP entry exists yet.
            if (!this.CurrentAddresses.Any(addr => string.Equals(addr.TypePrefix, proxyAddress.TypePrefix, StringComparison.InvariantCultureIgnoreCase)))
            {
                addressToAdd = addressToAdd.MakePrimary();
            }

            // The result stays a deferred query until ToArray, which evaluates it against the
            // current array.
            result = result.Concat(new[] { addressToAdd });
            return new ProxyAddressChanges(this.inputObject, this.parser, result.ToArray());
        }

        public IProxyAddressChanges RemoveProxyAddresses(string pattern)
        {
            var wildcard = new WildcardPattern(pattern, WildcardOptions.IgnoreCase);
            // Every address the pattern matches, ignoring case, is dropped; if none match, the
            // result is an equal copy.
            var result = this.CurrentAddresses.Where(addr => !wildcard.IsMatch(addr.RawValue));
            return new ProxyAddressChanges(this.inputObject, this.parser, result.ToArray());
        }

        public IProxyAddressChanges ReplaceProxyAddresses(string fromPattern, string toPattern, bool makePrimary)
        {
            var result = this.CurrentAddresses;

            // For each type prefix among the matching addresses, the first match in list order
            // becomes primary and the other addresses of that prefix become secondary.
            if (makePrimary)
            {
                var wildcard = new WildcardPattern(fromPattern, WildcardOptions.IgnoreCase);
                var matchedGrouped = result.Where(addr => wildcard.IsMatch(addr.RawValue))
                    .GroupBy(addr => addr.TypePrefix.ToUpper());
                var primaryAddresses = matchedGrouped.Select(g => g.First()).ToList();
                result = primaryAddresses.Aggregate(result, (current, primaryAddress) =>
                    current.Select(addr => new
                    {
                        orig = addr,
                        newAddr = string.Equals(addr.RawValue, primaryAddress.RawValue, StringComparison.InvariantCultureIgnoreCase)
                            ? addr.MakePrimary()
                            : (String.Equals(addr.TypePrefix, primaryAddress.TypePrefix, StringComparison.InvariantCultureIgnoreCase)
                            ? addr.MakeSecondary()
                            : addr)
                    }).Select(a => a.newAddr));

                // Materializes the chained selects once so the next step does not re-run them.
                result = result.ToList();
            }
            
            // Every address passes through Replace, and those whose Address does not match
            // fromPattern come back unchanged; note that the primary step matched on RawValue,
            // while this step matches on Address.
            result = result.Select(addr => addr.ChangeAddress(Replace(addr.Address, fromPattern, toPattern)));

            return new ProxyAddressChanges(this.inputObject, this.parser, result.ToArray());
        }

        static private string Replace(string input, string from, string to)
        {
            var regexTemplate = ConvertWildcardToRegexTemplate(from);
            var regex = new Regex(regexTemplate, RegexOptions.IgnoreCase);
            var match = regex.Match(input);
            if (!match.Success)
            {
                return input;
            }

            var targetRegex = new Regex(@"(\*)");
            // Groups[0] is the Match itself, covering the whole input, so it is excluded and only
            // the captures remain, in pattern order.
            var groups = match.Groups.Cast<Group>().Where(g => !(g is Match));
            var output = groups.Aggregate(to, (acc, g) => targetRegex.Replace(acc, g.Value, 1));

            return output;
        }

        static private string ConvertWildcardToRegexTemplate(string input)
        {
            var output = input.Aggregate(new StringBuilder("^"), (acc, c) => c == '*'
                                                                                 ? acc.Append("(.+)")
                                                                                 : acc.Append(@"\u")
                                                                                      .Append(Convert.ToUInt16(c)
                                                                                                     .ToString("x4")));
            // Anchoring at both ends means the whole address must match.
            output.Append("$");
            return output.ToString();
        }
    }

    /// <summary>
    /// Field bag pairing a source and a target wildcard pattern with a primary flag, matching the
    /// three arguments of ReplaceProxyAddresses.
    /// </summary>
    public class ReplacePatterns
    {
        public string SourcePattern;

        public string TargetPattern;

        public bool MakePrimary;
    }
}
