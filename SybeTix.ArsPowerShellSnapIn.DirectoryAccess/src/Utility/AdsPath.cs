namespace SybeTix.ArsPowerShellSnapIn.Utility
{
    /// <summary>
    /// An ADSI path "PROVIDER://server/DN" (or "PROVIDER://DN" without a server, or a bare DN) and the DN in it.
    /// ToString gives the path as it was given.
    /// </summary>
    public class AdsPath
    {
        private readonly string _path;
        private readonly DistinguishedName _dn;

        public AdsPath(string path)
        {
            _path = path ?? string.Empty;
            _dn = new DistinguishedName(DNPart(_path));
        }

        public DistinguishedName DN
        {
            get { return _dn; }
        }

        public override string ToString()
        {
            return _path;
        }

        public static string GetDN(string path)
        {
            return new AdsPath(path).DN.ToString();
        }

        /// <summary>
        /// The DN after the provider and the server, with the path's "\/" turned back into "/". A first part
        /// that holds '=' is the DN itself: the path names no server.
        /// </summary>
        private static string DNPart(string path)
        {
            int provider = path.IndexOf("://", System.StringComparison.Ordinal);
            string rest = path;
            if (provider >= 0)
            {
                rest = path.Substring(provider + 3);
                int slash = -1;
                for (int i = 0; i < rest.Length && slash < 0; i++)
                {
                    if (rest[i] == '\\') i++;
                    else if (rest[i] == '/') slash = i;
                }
                if (slash >= 0 && rest.IndexOf('=', 0, slash) < 0)
                    rest = rest.Substring(slash + 1);
            }
            else if (path.EndsWith(":") && path.IndexOf('=') < 0)
            {
                rest = string.Empty;
            }
            return rest.Replace("\\/", "/");
        }
    }
}
