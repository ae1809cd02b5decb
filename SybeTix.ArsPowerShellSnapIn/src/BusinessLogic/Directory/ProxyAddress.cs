/*
 * Represents one proxy address as a type prefix, an address and a primary flag, with an SMTP
 * address also split into its local and domain parts. Instances are handled as immutable values.
 * Every change method returns either the same object or a new one built through Create, so the
 * prefix casing and the SMTP split are worked out again.
 */
using System;
using System.Text;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    internal class ProxyAddress : IProxyAddress
    {
        public static IProxyAddress Create(string typePrefix, string address, bool primary)
        {
            ProxyAddressType type;
            string smtpPrefix = string.Empty;
            string smtpSuffix = string.Empty;

            try
            {
                // Parsing ignores case. A prefix that matches no ProxyAddressType name raises
                // ArgumentException and becomes Custom, while the original prefix text is still
                // kept in TypePrefix.
                type = (ProxyAddressType) Enum.Parse(typeof (ProxyAddressType), typePrefix, true);
            }
            catch (ArgumentException)
            {
                type = ProxyAddressType.Custom;
            }

            if (type == ProxyAddressType.SMTP)
            {
                // Splits at the first '@' only. With no '@', the whole address becomes SmtpPrefix
                // and SmtpSuffix stays empty.
                var split = address.Split(new[] {"@"}, 2, StringSplitOptions.None);
                if (split.Length > 0)
                    smtpPrefix = split[0];
                if (split.Length > 1)
                    smtpSuffix = split[1];
            }

            return new ProxyAddress
            {
                Address = address,
                Type = type,
                TypePrefix = primary ? typePrefix.ToUpper() : typePrefix.ToLower(),
                Primary = primary,
                SmtpPrefix = smtpPrefix,
                SmtpSuffix = smtpSuffix
            };
        }


        public string RawValue
        {
            get { return new StringBuilder().Append(TypePrefix).Append(":").Append(Address).ToString(); }
        }


        public ProxyAddressType Type { get; internal set; }


        public string TypePrefix { get; internal set; }


        public bool Primary { get; internal set; }


        public string Address { get; internal set; }


        public string SmtpPrefix { get; internal set; }


        public string SmtpSuffix { get; internal set; }


        public IProxyAddress MakePrimary()
        {
            if (!Primary)
                return Create(TypePrefix, Address, true);

            return this;
        }


        public IProxyAddress MakeSecondary()
        {
            if (Primary)
                return Create(TypePrefix, Address, false);

            return this;
        }


        public IProxyAddress ChangeAddress(string address)
        {
            // The comparison is case-sensitive, so changing only the letter case still produces a
            // new instance.
            if (!string.Equals(address, Address, StringComparison.InvariantCulture))
                return Create(TypePrefix, address, Primary);

            return this;
        }


        public IProxyAddress ChangeType(string typePrefix)
        {
            return Create(typePrefix, Address, Primary);
        }
    }
}
