namespace SybeTix.ArsPowerShellSnapIn.Utility
{
    /// <summary>
    /// A canonical name "corp.local/Sales/John" ("/" in a name is written "\/"): the name of the object it
    /// names. A domain's own canonical name ("corp.local/") names the domain by its first label.
    /// </summary>
    public class CanonicalName
    {
        private readonly string _canonicalName;

        public CanonicalName(string canonicalName)
        {
            _canonicalName = canonicalName ?? string.Empty;
        }

        /// <summary>The last part, unescaped: "corp.local/Sales/John" gives "John", "corp.local/" gives "corp".</summary>
        public string Name
        {
            get
            {
                string text = _canonicalName.EndsWith("/") && !_canonicalName.EndsWith("\\/")
                    ? _canonicalName.Substring(0, _canonicalName.Length - 1)
                    : _canonicalName;
                int last = -1;
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == '\\') i++;
                    else if (text[i] == '/') last = i;
                }
                return last < 0 ? text.Split('.')[0] : text.Substring(last + 1).Replace("\\/", "/");
            }
        }

        public override string ToString()
        {
            return _canonicalName;
        }
    }
}
