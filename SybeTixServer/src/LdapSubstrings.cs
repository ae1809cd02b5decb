using System;
using System.Collections.Generic;
using System.Text;

namespace SybeTixServer
{
	/// <summary>
	/// Represents a substring composite expression in an LDAP filter.
	/// </summary>
	public class LdapSubstrings
    {
        #region Construction

        /// <summary>
        /// The initial substring in an LDAP substring composition.
        /// </summary>
        private readonly string _initial;

        /// <summary>
        /// The internal substring in an LDAP substring composition.
        /// </summary>
		private readonly IList<string> _any;

        /// <summary>
        /// The final substring in an LDAP substring composition.
        /// </summary>
        private readonly string _final;

        /// <summary>
        /// Initializes a new instance of the <see cref="LdapSubstrings"/> class
        /// with the specified filter value.
        /// </summary>
        /// <param name="value">The LDAP filter value.</param>
        public LdapSubstrings(string value)
        {
            // Splitting on '*' gives the initial piece first and the final piece last, with the
            // any pieces in between. For "a*b*c", initial is "a", any is ["b"] and final is "c".
            string[] tokenized = value.Split('*');

            _initial = tokenized[0];
            if (tokenized.Length > 1)
            {
                _final = tokenized[tokenized.Length -1];
                if (tokenized.Length > 2)
                {
                    string[] middle = new string[tokenized.Length - 2];
                    Array.ConstrainedCopy(tokenized, 1, middle, 0, middle.Length);
                    _any = Array.AsReadOnly<string>(middle);
                }
                else
                {
                    _any = EmptyArray<string>.Instance;
                }
            }
            else
            {
                // Without a '*' the whole value becomes the initial piece and final is empty.
                _final = String.Empty;
                _any = EmptyArray<string>.Instance;
            }
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Gets the "Initial" substring in this LdapSubstrings instance.
        /// </summary>
		public string Initial
        {
            get { return _initial; }
        }

        /// <summary>
        /// Gets the list of "Any" substrings in this LdapSubstrings instance.
        /// </summary>
		public IList<string> Any
        {
            get { return _any; }
        }

        /// <summary>
        /// Gets the "Final" substring in this LdapSubstrings instance.
        /// </summary>
		public string Final
        {
            get { return _final; }
        }
        #endregion

        /// <summary>
        /// Rebuilds the filter text. A value with no '*' still gains one after the initial piece.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(_initial);
            sb.Append('*');
            foreach (string a in _any)
            {
                sb.Append(a);
                sb.Append('*');
            }
            sb.Append(_final);
            return sb.ToString();
        }
    }
}
