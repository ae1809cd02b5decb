/*
 * Converts one XML control into a ControlInfo, reading the encrypted or the plain value array
 * according to the control's Encrypted flag.
 */
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
	public class ControlInfoBuilder : IControlInfoBuilder
	{
		public IControlInfo CreateControlInfo(XmlArsControl control)
		{
			var id = control.ID;
			var source = control.Source;
			var encrypted = control.Encrypted;
			
			var values = encrypted ? control.EncryptedValues : control.Values;

			// Stays null when the chosen array is null or empty; entries after the first are
			// ignored.
			string value = null;
			if (values != null && values.Length != 0)
				value = values[0].XmlValue;

			return new ControlInfo(id, source, value, encrypted);
		}
	}
}
