/*
 * Yields tasks from an inner sequence up to sizeLimit, then stops and writes a warning that more
 * data is available. The host services used for the warning arrive through Unity method injection
 * after construction, so Initialize must have run before a sequence that goes past the limit is
 * enumerated. Dispose is passed on to the inner sequence.
 */
using System.Collections;
using System.Collections.Generic;

using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class LimitedTaskSequence : ITaskSequence
    {
        readonly ITaskSequence innerSequence;
        readonly int sizeLimit;

        IHostServices hostServices;

        public LimitedTaskSequence(ITaskSequence innerSequence, int sizeLimit)
        {
            this.innerSequence = innerSequence;
            this.sizeLimit = sizeLimit;
        }

        [InjectionMethod]
        public void Initialize(IHostServices hostSrv)
        {
            hostServices = hostSrv;
        }

        internal ITaskSequence InnerSequence
        {
            get { return innerSequence; }
        }

        internal int SizeLimit
        {
            get { return sizeLimit; }
        }

        public IEnumerator<ITask> GetEnumerator()
        {
            int counter = 0;
            foreach(var task in innerSequence)
            {
                // Counting first and comparing after, with sizeLimit 2: tasks one and two are
                // yielded, the third makes counter 3 > 2, so the warning is written and
                // enumeration ends. With exactly two tasks the loop ends first and no warning
                // appears. A limit of 0 would warn on the first task.
                if(++counter > sizeLimit)
                {
                    hostServices.WriteWarning(string.Format(StringTable.WarningMoreDataAvailable, sizeLimit));
                    yield break;
                }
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
