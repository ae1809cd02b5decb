namespace SybeTixServer.Workflow
{
	/// <summary>
	/// The XML namespace of the workflow contracts' own XML documents.
	/// </summary>
	internal static class XmlSchemaDefinition
	{
		public const string XmlNamespaceUri = XmlNamespaceNames.ActiveRolesServer;
	}
}
