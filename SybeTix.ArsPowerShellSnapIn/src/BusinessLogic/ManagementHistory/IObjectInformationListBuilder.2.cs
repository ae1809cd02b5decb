/*
 * Converts an array of server object information into a sequence of object information views.
 */
using System.Collections.Generic;
using SybeTixServer.Common.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IObjectInformationListBuilder
    {
        IEnumerable<IObjectInformation> CreateObjectInformationList(ObjectInformation[] xmlObjects);
    }
}
