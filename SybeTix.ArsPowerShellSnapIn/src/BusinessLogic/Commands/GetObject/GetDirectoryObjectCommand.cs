/*
 * Runs the get-object command in PowerShell's begin and per-record stages. BeginProcessing
 * validates the command-level parameters, preprocesses them and stores them. Each ProcessRecord
 * validates and preprocesses its own parameters, merges them with the stored ones, and builds a
 * search config. It then either writes the requested attribute names or searches and writes the
 * found objects. All of this happens inside a progress activity, and BeginProcessing must have run
 * before any ProcessRecord.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
   internal class GetDirectoryObjectCommand : ICommand
   {
      private readonly IDirectorySearchConfigBuilder configBuilder;
      private readonly IDirectoryObjectSearcher searcher;
      private readonly IDirectoryObjectWriter writer;
      private readonly IParametersValidator validator;
      private readonly IGetObjectPreProcessor preProcessor;
      private readonly IProgressTracker progressTracker;
      /// <summary>
      /// Set only by BeginProcessing, and still null until that has run.
      /// </summary>
      private IParameterCollection commandParameters;

      public GetDirectoryObjectCommand( IDirectorySearchConfigBuilder configBuilder,
                                        IDirectoryObjectSearcher searcher,
                                        IDirectoryObjectWriter writer,
                                        IParametersValidator validator,
                                        IGetObjectPreProcessor preProcessor,
                                        IProgressTracker progressTracker )
      {
         this.configBuilder = configBuilder;
         this.progressTracker = progressTracker;
         this.searcher = searcher;
         this.writer = writer;
         this.validator = validator;
         this.preProcessor = preProcessor;
      }

      public void BeginProcessing( IParameterCollection parameters )
      {
         validator.Validate( parameters );
         commandParameters = preProcessor.PreProcess( parameters );
      }

      public void ProcessRecord( IParameterCollection record )
      {
         // Guards against ProcessRecord being called before BeginProcessing.
         if ( commandParameters == null )
            throw new System.InvalidOperationException();

         validator.Validate( record );
         var preProcessedParameters = preProcessor.PreProcess( record );
         // The stored command-level parameters and this record's parameters are combined into one
         // collection before the config is built, so each record sees both.
         var consolidatedParameters = commandParameters.Merge( preProcessedParameters );
         var config = configBuilder.CreateConfig( consolidatedParameters );

         // Progress tracking starts only on request, but an activity is begun for every record
         // either way.
         if ( config.SearchPreferences.ShowProgress )
         {
            progressTracker.StartProgressTracking( config.SearchPreferences.ProgressThreshold );
         }

         progressTracker.BeginActivity( config.SearchPreferences.ActivityName, config.SearchPreferences.SizeLimit );

         // The finally block ends the activity on both paths: the early return for property names
         // and any exception thrown while searching or writing. The writer enumerates the lazy
         // object sequence inside this block, so errors raised during enumeration are covered as
         // well.
         try
         {
            if ( config.SearchPreferences.ReturnPropertyNamesOnly )
            {
               writer.Write( config.Attributes.IncludeAttributes );
               return;
            }
            var objects = searcher.Search( config );
            writer.Write( objects, config.SearchPreferences, config.Attributes.IncludeAttributes );
         }
         finally
         {
            progressTracker.EndActivity();
         }
      }

      public void EndProcessing()
      {
      }
   }
}
