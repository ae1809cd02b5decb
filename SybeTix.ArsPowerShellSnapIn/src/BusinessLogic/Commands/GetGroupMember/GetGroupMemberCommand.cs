/*
 * Runs the get group member command once per pipeline record. BeginProcessing keeps the shared
 * parameters. Each ProcessRecord merges them with that record's values and builds a search config
 * and a member config. It then either writes only the requested attribute names, or reads the
 * membership sequence and hands it to the writer inside a progress activity.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetGroupMember
{
	internal class GetGroupMemberCommand : ICommand
	{
		#region ICommand Members

		void ICommand.BeginProcessing(IParameterCollection parameters)
		{
			commandParameters = parameters;
		}

		void ICommand.ProcessRecord(IParameterCollection record)
		{
			// ProcessRecord called before BeginProcessing has nothing to merge with and fails
			// here. This is outside the try, so EndActivity is not called in that case.
			if (commandParameters == null)
				throw new InvalidOperationException();

			try
			{
				var parameters = commandParameters.Merge(record);
				var config = searchConfigBuilder.CreateConfig(parameters);
				var memberConfig = getMemberConfigBuilder.Create(parameters);

				if (config.SearchPreferences.ReturnPropertyNamesOnly)
				{
					writer.Write(config.Attributes.IncludeAttributes);
				}
				else
				{
					if (config.SearchPreferences.ShowProgress)
					{
						progressTracker.StartProgressTracking(config.SearchPreferences.ProgressThreshold);
					}
					progressTracker.BeginActivity(config.SearchPreferences.ActivityName, config.SearchPreferences.SizeLimit);

					// The writer enumerates the sequence, which is when the directory queries
					// actually run. The using block disposes the sequence afterwards, even if
					// writing throws.
					using (var sequence = membershipReader.Read(config, memberConfig))
					{
						writer.Write(sequence, config.SearchPreferences, config.Attributes.IncludeAttributes);
					}
				}
			}
			finally
			{
				// Runs after either branch, and also when any step inside the try throws.
				progressTracker.EndActivity();
			}
		}

		void ICommand.EndProcessing()
		{

		}
		#endregion

		#region Construction

		public GetGroupMemberCommand(IDirectorySearchConfigBuilder searchConfigBuilder, IGetMemberConfigBuilder getMemberConfigBuilder, IGroupMembershipReader membershipReader, IDirectoryObjectWriter writer, IProgressTracker progressTracker)
		{
			this.searchConfigBuilder = searchConfigBuilder;
			this.progressTracker = progressTracker;
			this.getMemberConfigBuilder = getMemberConfigBuilder;
			this.membershipReader = membershipReader;
			this.writer = writer;
		}

		#endregion

		#region Data
		private readonly IDirectorySearchConfigBuilder searchConfigBuilder;
		private readonly IGetMemberConfigBuilder getMemberConfigBuilder;
		private readonly IGroupMembershipReader membershipReader;
		private readonly IDirectoryObjectWriter writer;
		private readonly IProgressTracker progressTracker;

		private IParameterCollection commandParameters;
		#endregion
	}
}
