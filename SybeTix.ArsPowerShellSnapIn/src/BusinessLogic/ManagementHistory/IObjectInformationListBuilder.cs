/*
 * Declares conversion of an array of server ObjectInformation records into a sequence of
 * IObjectInformation.
 */
using System.Collections.Generic;
using SybeTixServer.Workflow;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IObjectInformationListBuilder
    {
        IEnumerable<IObjectInformation> CreateObjectInformationList(ObjectInformation[] xmlObjects);
    }
}
