/*
 * Streams directory search results to the PowerShell pipeline. The first Write turns each object
 * into a PowerShell object through the builder, reports progress for every item, and stops with a
 * warning once more objects arrive than the size limit allows. The second Write only emits
 * attribute names.
 */
using System.Collections.Generic;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
   internal class DirectoryObjectWriter : IDirectoryObjectWriter
   {
      private readonly IHostServices hostServices;
      private readonly IPowershellObjectBuilder psObjectBuilder;
      private readonly IProgressTracker progressTracker;

      public DirectoryObjectWriter( IHostServices hostServices, IPowershellObjectBuilder psObjectBuilder, IProgressTracker progressTracker )
      {
         this.hostServices = hostServices;
         this.progressTracker = progressTracker;
         this.psObjectBuilder = psObjectBuilder;
      }

      void IDirectoryObjectWriter.Write( IEnumerable< IObjectCache > objects, ISearchPreferences searchPreferences, IEnumerable< string > attributes )
      {
         progressTracker.SetCurrentStatus( "Executing directory request" );

         var count = 0;
         var sizeLimit = searchPreferences.SizeLimit;

         foreach ( var obj in objects )
         {
            // The count is incremented before the test, so with a size limit of 3 the fourth
            // object makes count 4, writes the warning and stops after three objects were written.
            // ObjectSequence asks for limit plus one items so that this extra object can appear. A
            // limit of 0 or less never stops the loop.
            if ( ++count > sizeLimit && sizeLimit > 0 )
            {
               hostServices.WriteWarning( string.Format( StringTable.WarningMoreDataAvailable, sizeLimit ) );
               break;
            }
            
            // The status changes once, on the first object. With no results it stays at the
            // execution message.
            if ( count == 1 )
            {
               progressTracker.SetCurrentStatus( "Processing search results" );
            }

            var status = count + " " + obj.Path.DN;
            progressTracker.ReportProgress( status );

            var psObject = psObjectBuilder.CreatePSObject( obj, searchPreferences, attributes );
            hostServices.WriteObject( psObject );
         }
      }

      public void Write( IEnumerable< string > attributes )
      {
         foreach ( var attribute in attributes )
         {
            hostServices.WriteObject( attribute );
         }
      }
   }
}
