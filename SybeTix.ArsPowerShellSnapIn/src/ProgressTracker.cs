/*
 * Reports a cmdlet's progress to PowerShell, holding it back until a time threshold has passed.
 * Every method does nothing until StartProgressTracking is called. After that, BeginActivity
 * creates the record and the scale, SetCurrentStatus and ReportProgress update the record, and
 * EndActivity marks it completed. WriteProgress drops records until threshold seconds have passed
 * since StartProgressTracking, so short operations never show a bar.
 */
using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Progress;


namespace SybeTix.ArsPowerShellSnapIn
{
	internal class ProgressTracker : IProgressTracker
	{
		public ProgressTracker(ICommandRuntime commandRuntime, InvocationInfo invocationInfo)
		{
			this.commandRuntime = commandRuntime;
			this.invocationInfo = invocationInfo;
		}


		public void StartProgressTracking(long thresholdSeconds)
		{
			enabled = true;
			startTime = DateTime.Now;
			threshold = thresholdSeconds;
		}


		public void BeginActivity(string activity, long maxCount)
		{
			if (!enabled) return;

			string display = string.IsNullOrEmpty(activity) ? invocationInfo.InvocationName : activity;
			// The record ID comes from the command's offset in its line; non-positive offsets
			// become 0.
			int id = invocationInfo.OffsetInLine > 0 ? invocationInfo.OffsetInLine : 0;

			progressRecord = new ProgressRecord(id, display, "Prepare") { PercentComplete = 0 };
			// A maxCount of 0 means the total is unknown, so the logarithmic scale is used instead
			// of the linear one.
			scale = maxCount != 0 ? (IProgressScale)new LinearScale(maxCount) : new LogScale();

			WriteProgress(progressRecord);
		}


		public void SetCurrentStatus(string status)
		{
			if (!enabled) return;

			progressRecord.StatusDescription = status;
			WriteProgress(progressRecord);
		}


		public void ReportProgress(string operation)
		{
			if (!enabled) return;
			scale.Increment();
			progressRecord.PercentComplete = scale.GetPercentComplete();
			progressRecord.CurrentOperation = operation;
			WriteProgress(progressRecord);
		}


		public void EndActivity()
		{
			if (!enabled) return;

			progressRecord.PercentComplete = 100;
			progressRecord.RecordType = ProgressRecordType.Completed;
			WriteProgress(progressRecord);
			// Clearing started makes the next WriteProgress check the elapsed time again, still
			// measured from the StartProgressTracking time.
			started = false;
		}


		private void WriteProgress(ProgressRecord record)
		{
			if(!started)
			{
				var seconds = (DateTime.Now - startTime).TotalSeconds;
				if(seconds < threshold) return;
				started = true;
			}

			commandRuntime.WriteProgress(record);
		}


		private readonly ICommandRuntime commandRuntime;
		private readonly InvocationInfo invocationInfo;
		private ProgressRecord progressRecord;
		private IProgressScale scale;
		private bool enabled;
		private bool started;
		private long threshold;
		private DateTime startTime;
	}
}
