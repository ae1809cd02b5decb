using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
	#region Implementation

	internal partial class ObjectTypeDescriptor : ITypeDescriptor
	{
		public LdapFilter Filter
		{
			get; internal set;
		}

		/// <summary>
		/// Used when no option overrides them. AllAttributes replaces them when
		/// IncludeAllProperties is given.
		/// </summary>
		public IEnumerable<string> DefaultAttributes
		{
			get; internal set;
		}

		public IEnumerable<string> AllAttributes
		{
			get; internal set;
		}

		/// <summary>
		/// The filter and attribute sets are given ready-made, so there is nothing to check.
		/// </summary>
		void ITypeDescriptor.Validate()
		{
		}
	}

	#endregion
}
