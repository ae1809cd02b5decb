/*
 * Lazily yields only the tasks of an inner sequence that the filter matches, so each enumeration
 * walks the inner sequence again and calls the filter once per task. Disposing the wrapper
 * disposes the inner sequence, which makes this object responsible for the inner sequence's
 * disposal.
 */
using System.Collections;
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class FilteredTaskSequence : ITaskSequence
    {
        readonly ITaskSequence innerSequence;
        readonly ITaskFilter filter;

        public FilteredTaskSequence(ITaskSequence innerSequence, ITaskFilter filter)
        {
            this.innerSequence = innerSequence;
            this.filter = filter;
        }

        internal ITaskSequence InnerSequence
        {
            get { return innerSequence; }
        }

        internal ITaskFilter Filter
        {
            get { return filter; }
        }

        public IEnumerator<ITask> GetEnumerator()
        {
            // Iterator method: nothing is read from the inner sequence until the caller starts
            // enumerating.
            foreach(var task in innerSequence)
            {
                if(filter.Matches(task))
                    yield return task;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            innerSequence.Dispose();
        }
    }
}
