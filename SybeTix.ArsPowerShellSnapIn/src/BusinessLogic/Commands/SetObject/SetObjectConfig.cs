using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
	internal sealed class SetObjectConfig : ISetObjectConfig
	{
		/// <summary>
		/// This is empty rather than null when no ObjectAttributes parameter was given.
		/// </summary>
		public IEnumerable<IAttribute> ObjectAttributes { get; internal set; }

		// ICollection is used intentionally: it provides 'Contains'
		// while IEnumerable provides only foreach. It makes intent more clear.
		public ICollection<String> ExcludeAttributes { get; internal set; }

		// ICollection is used intentionally: it provides 'Contains'
		// while IEnumerable provides only foreach. It makes intent more clear.
		public ICollection<String> IncludeAttributes { get; internal set; }

		// ICollection is used intentionally: it provides 'Contains'
		// while IEnumerable provides only foreach. It makes intent more clear.
		public ICollection<String> DefaultExcludedAttributes { get; internal set; }

		/// <summary>
		/// True only when ObjectAttributes is present and the DeserializeValues switch is set.
		/// </summary>
		public Boolean DeserializeAttributes { get; internal set; }

		public Boolean IsCreation { get; internal set; }
		public IEnumerable<IControl> Controls { get; internal set; }
	}
}
