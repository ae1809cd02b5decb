/*
 * Plain ordered list of LookupItem entries with the standard Collection<T> behaviour and no added
 * rules.
 */
using System.Collections.ObjectModel;

namespace SybeTixServer
{
	public class LookupItemCollection : Collection<LookupItem>
	{
		public LookupItemCollection()
		{
		}
	}
}
