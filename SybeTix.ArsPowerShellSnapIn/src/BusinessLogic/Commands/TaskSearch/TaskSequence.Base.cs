/*
 * Presents task search results as a lazily read sequence that fetches one page at a time while it
 * is enumerated. The request comes through the constructor. The reader arrives later through
 * Initialize, which is marked as a Unity injection method and so runs when the container builds
 * the object up; enumerating before that leaves the reader null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Microsoft.Practices.Unity;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class TaskSequence : ITaskSequence
    {
        readonly ITaskSearchRequest request;
        ITaskReader reader;

        public TaskSequence(ITaskSearchRequest request)
        {
            this.request = request;
        }

        [InjectionMethod]
        public void Initialize(ITaskReader taskReader)
        {
            this.reader = taskReader;
        }

        #region IEnumerable<ITask> Members
        public IEnumerator<ITask> GetEnumerator()
        {
            while (true)
            {
                var response = reader.ReadPage(request);
                foreach (var task in response.Tasks)
                {
                    yield return task;
                }
                if (response.MoreResultsAvailable)
                {
                    // Each page's cookie is written back into the shared request so the next
                    // ReadPage continues from where the last page ended. Because the request
                    // itself is changed, a second enumeration sends the request with the cookie
                    // left over from the first.
                    request.Cookie = response.Cookie;
                    continue;
                }
                break;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region IDisposable Members

        void System.IDisposable.Dispose()
        {
        }

        #endregion
    }
}
