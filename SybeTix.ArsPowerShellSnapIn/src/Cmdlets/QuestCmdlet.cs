/*
 * Adds optional progress reporting to cmdlets: the helpers forward to a ProgressTracker and write
 * whatever record it returns. All four helpers do nothing unless a show-progress session variable
 * holds true. That flag is read once per cmdlet instance. The tracker is shared through a session
 * variable among cmdlets invoked from the same command line.
 */
using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Common;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Advanced;
using SybeTix.ArsPowerShellSnapIn.Utility;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    public abstract class QuestCmdlet  : PSCmdlet
    {
        private Nullable<bool> _showProgress = null;
        private ProgressTracker _progressTracker;
        protected void BeginActivity( string activity, string activityDescription )
        {
            if (!ShowProgress)
                return;
            ProgressRecord record = this.ProgressTracker.BeginActivity( activity, activityDescription );
            // The tracker may return null, in which case nothing is written to the host.
            if (record != null)
                this.WriteProgress(record);
        }

        protected void EndActivity()
        {
            if (!ShowProgress)
                return;
            ProgressRecord record = this.ProgressTracker.EndActivity();
            if (record != null)
                this.WriteProgress(record);
        }

        protected void ReportProgress()
        {
            if (!ShowProgress)
                return;
            ProgressRecord record = this.ProgressTracker.Increment( );
            if (record != null)
                this.WriteProgress( record );
        }

        protected void SetScale( long scale )
        {
            if (!ShowProgress)
                return;
            this.ProgressTracker.SetScale(scale);
        }

        private bool ShowProgress
        {
            get
            {
                if (_showProgress == null)
                {
                    object val = GetVariableValue( "QuestShowProgress");
                    try
                    {
                        // The cast throws when the variable is missing (null) or is not a bool,
                        // and either case is taken as false; the result is cached so the variable
                        // is read only once.
                        _showProgress = (bool)val;
                    }
                    catch (Exception)
                    {
                        _showProgress = false;
                    }
                }
                return (bool)_showProgress;
            }
        }

        private ProgressTracker ProgressTracker
        {
            get
            {
                if (_progressTracker == null)
                {
                    ProgressTracker val = this.SessionState.PSVariable.GetValue("ProgressTracker") as ProgressTracker;
                    // A stored tracker is reused only when its ID equals this invocation's command
                    // line text, so cmdlets on the same line share one tracker while a new line
                    // starts a fresh one that replaces it.
                    if (val == null || !val.ID.Equals(this.MyInvocation.Line, StringComparison.InvariantCulture))
                    {
                        val = new ProgressTracker(this.MyInvocation.Line);
                        this.SessionState.PSVariable.Set("ProgressTracker", val);
                    }
                    this._progressTracker = val;
                }
                return _progressTracker;
            }
        }
    }
}
