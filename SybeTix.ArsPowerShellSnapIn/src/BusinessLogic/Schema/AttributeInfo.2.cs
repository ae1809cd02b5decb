/*
 * Holds the syntax of one schema attribute, fixed at construction and returned unchanged.
 */
using System.Xml.Serialization;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
	public class AttributeInfo : IAttributeInfo
	{
		// --- Fields ---

		private readonly ISyntax syntax;

		// --- Construction and initialization ---

		public AttributeInfo(ISyntax syntax)
		{
			this.syntax = syntax;
		}

		// --- Properties ---

		public ISyntax Syntax
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return syntax; }
		}
	}
}
