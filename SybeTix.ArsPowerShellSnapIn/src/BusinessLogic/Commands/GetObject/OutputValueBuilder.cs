/*
 * Decides in what form a directory attribute value is returned. SerializeObjects takes precedence
 * and gives the serialized form; if only ConvertToUserFriendly is set, the value is converted to a
 * user-friendly form. If neither is set, the raw attribute value is returned.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	internal class OutputValueBuilder : IOutputValueBuilder
	{
		private readonly IAttributeValueConverter converter;

		public OutputValueBuilder(IAttributeValueConverter converter)
		{
			this.converter = converter;
		}

		public object GetOutputValue(IDirectoryAttribute attribute, ISearchPreferences searchPreferences)
		{
			if (searchPreferences.SerializeObjects)
				return converter.Serialize(attribute);

			if (searchPreferences.ConvertToUserFriendly)
				return converter.ToUserFriendly(attribute);

			//return raw value
			return attribute.Value;
		}
	}
}
