/*
 * Runs the get-directory-object command across the PowerShell processing stages. Parameters kept
 * from BeginProcessing are merged with each record's parameters and turned into a search config.
 * Then either the requested attribute names or the search results are written out.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	#region Implementation

	internal class GetDirectoryObjectCommand : ICommand
	{
		#region fields

		private readonly IDirectorySearchConfigBuilder configBuilder;
		private readonly IDirectoryObjectSearcher searcher;
		private readonly IDirectoryObjectWriter writer;
		private IParameterCollection commandParameters;

		#endregion

		#region constructors

		public GetDirectoryObjectCommand (IDirectorySearchConfigBuilder configBuilder, IDirectoryObjectSearcher searcher,
			IDirectoryObjectWriter writer)
		{
			this.configBuilder = configBuilder;
			this.searcher = searcher;
			this.writer = writer;
		}

		#endregion

		#region ICommand Members

		public void BeginProcessing (IParameterCollection parameters)
		{
			commandParameters = parameters;
		}

		public void ProcessRecord (IParameterCollection record)
		{
			// BeginProcessing must run first. Without it, or if it was given null, every record
			// fails with InvalidOperationException.
			if (commandParameters == null)
			{
				throw new InvalidOperationException ();
			}

			IParameterCollection aggregatedParameters = commandParameters.Merge (record);
			IDirectorySearchConfig config = configBuilder.CreateConfig (aggregatedParameters);
			// When only property names are asked for, no search runs at all.
			if (config.SearchPreferences.ReturnPropertyNamesOnly)
			{
				writer.Write (config.Attributes.IncludeAttributes);
				return;
			}

			// The sequence is disposed after writing, also when writing throws or stops early at
			// the size limit.
			using (IObjectSequence objects = searcher.Search (config))
			{
				writer.Write (objects, config.SearchPreferences, config.Attributes.IncludeAttributes);
			}
		}

		public void EndProcessing ()
		{
		}

		#endregion
	}

	#endregion
}
