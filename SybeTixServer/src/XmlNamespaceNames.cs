namespace SybeTixServer
{
	/// <summary>
	/// Commonly used XML namespaces.
	/// </summary>
	public static class XmlNamespaceNames
	{
		#region Constants

		/// <summary>
		/// ARS XML namespace.
		/// </summary>
		public const string ActiveRolesServer = "urn:schemas-example-com:ActiveRolesServer";

		/// <summary>
		/// Mail notification XML namespace.
		/// </summary>
		public const string MailNotification = "urn:schemas-example-com:ActiveRolesServer:Mail";

		/// <summary>
		/// QuickConnect requests XML namespace.
		/// </summary>
		public const string QuickConnectRequests = "urn:schemas-example-com:ActiveRolesServer:QuickConnect:Requests";

		/// <summary>
		/// XML Schema instance namespace.
		/// </summary>
		public const string SchemaInstance = "http://www.w3.org/2001/XMLSchema-instance";

		/// <summary>
		/// XHTML namespace.
		/// </summary>
		public const string Xhtml = "http://www.w3.org/1999/xhtml";

		/// <summary>
		/// XSL namespace.
		/// </summary>
		public const string Xsl = "http://www.w3.org/1999/XSL/Transform";

		#endregion
	}
}
