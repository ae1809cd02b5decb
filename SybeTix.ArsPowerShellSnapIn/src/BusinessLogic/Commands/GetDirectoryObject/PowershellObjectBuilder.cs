namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	#region Implementation

	internal partial class PowershellObjectBuilder : IPowershellObjectBuilder
	{
	}

	#endregion
}
