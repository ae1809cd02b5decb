/*
 * Holds one parameter value with its encrypted form and flag. Clone copies all three fields
 * shallowly, so the Value object is shared.
 */
namespace SybeTixServer.Common.Services.Configuration
{
	public class WorkflowParameterValue
	{
		public object Value { get; set; }
		public string EncryptedValue { get; set; }

		public bool IsEncrypted { get; set; }

		public WorkflowParameterValue Clone()
		{
			return new WorkflowParameterValue() { Value = Value, EncryptedValue = EncryptedValue, IsEncrypted = IsEncrypted };
		}
	}
}
