/*
 * Produces PowerShell progress records for nested activities whose total length is not known.
 * ProgressTracker keeps a stack of ProgressActivity objects: BeginActivity pushes one, parented to
 * the current top, and EndActivity pops it. Increment and SetScale act on the top activity only,
 * and each returns null or does nothing when the stack is empty. Each activity owns one
 * ProgressRecord and returns that same object with updated fields.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Common
{
    internal class ProgressActivity
    {
        private ProgressRecord _progress;
        private long _scale;
        private long _counter = 1;
        double _multiplier;

        public ProgressActivity(int activityId, string name, string description)
        {
            _progress = new ProgressRecord(activityId, name, description);
            Scale = 100000;
        }

        public long Scale
        {
            get { return _scale; }
            set
            {
                _scale = value;
                
                double log = Math.Log10(_scale);
                // The percentage grows with log10 of the counter and reaches 100 when the counter
                // equals the scale. For the default 100000, log10 is 5 and the multiplier is 20,
                // so counts of 10, 100 and 1000 give 20, 40 and 60 percent.
                _multiplier = 100 / log;
            }
        }

        public int ID
        {
            get { return _progress.ActivityId;}
        }

        public int ParentID
        {
            get { return _progress.ParentActivityId; }
            set { _progress.ParentActivityId = value; }
        }

        public ProgressRecord Increment()
        {
            _counter++;

            // Only every tenth count is checked. A record is returned only when the percentage
            // rose and is at most 100, so null means nothing new to report, including every count
            // past the scale.
            if (_counter % 10 == 0)
            {
                int percentage = (int) (Math.Log10(_counter) * _multiplier);
                if (percentage > _progress.PercentComplete && percentage <= 100)
                {
                    _progress.PercentComplete = percentage;
                    return _progress;
                }
            }

            return null;
        }

        public ProgressRecord Begin()
        {
            _progress.RecordType = ProgressRecordType.Processing;
            _progress.PercentComplete = 0;
            return _progress;
        }

        public ProgressRecord End()
        {
            _progress.PercentComplete = 100;
            _progress.RecordType = ProgressRecordType.Completed;
            return _progress;
        }
    }

    internal class ProgressTracker
    {
        private string _id;
        private Stack<ProgressActivity> _activityStack = new Stack<ProgressActivity>();
        private int _activityCounter;

        private ProgressActivity CurrentActivity
        {
            get
            {
                if (_activityStack.Count > 0)
                {
                    return _activityStack.Peek();
                }
                return null;
            }
        }
        public ProgressTracker(string id)
        {
            _id = id;
        }

        public ProgressRecord BeginActivity(string activityName, string activityDescription)
        {
            // Ids come from a per-tracker counter that starts at 0. A nested activity takes the
            // current top's id as its ParentID.
            ProgressActivity activity = new ProgressActivity(_activityCounter++, activityName, activityDescription);
            if (CurrentActivity != null)
            {
                activity.ParentID = CurrentActivity.ID;
            }
            _activityStack.Push(activity);
            return activity.Begin();
        }

        public ProgressRecord EndActivity()
        {
            if (CurrentActivity != null)
            {
                ProgressActivity activity = _activityStack.Pop();
                return activity.End();
            }
            return null;
        } 

        public ProgressRecord Increment()
        {
            if (CurrentActivity != null)
            {
                return CurrentActivity.Increment();
            }
            return null;
        }

        public void SetScale(long scale)
        {
            if (CurrentActivity == null)
                return;

            CurrentActivity.Scale = scale;
        }

        public string ID
        {
            get { return _id; }
        }
    }
}
