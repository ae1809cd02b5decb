using System.Web;

namespace SybeTixServer.Common.Services
{
    // The encoding helpers of the mail templates, which the notification contexts use outside
    // ASP.NET too; the page itself is in MailMessageTemplate.cs.
    public partial class MailMessageTemplate
    {
        /// <summary>
        /// A null input gives an empty string instead of throwing; other values are encoded through
        /// ToString.
        /// </summary>
        public static string Encode(object o)
        {
            if (o == null)
                return string.Empty;

            return HttpUtility.HtmlEncode(o.ToString());
        }

        public static string Decode(object o)
        {
            if (o == null)
                return string.Empty;

            return HttpUtility.HtmlDecode(o.ToString());
        }

        public static string UrlEncode(object o)
        {
            if (o == null)
                return string.Empty;

            return HttpUtility.UrlEncode(o.ToString());
        }
    }
}
