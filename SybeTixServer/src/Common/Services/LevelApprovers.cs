/*
 * Pairs an escalation level number with the list of approvers for that level.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services
{
    public class LevelApprovers
    {
        public int LevelNumber;
        private ObjectInformationList _approvers = new ObjectInformationList();

        public ObjectInformationList Approvers
        {
            get { return _approvers; }
            set { _approvers = value; }
        }

        public LevelApprovers()
        {
        }

        public LevelApprovers(int levelNumber, ObjectInformation[] approvers)
        {
            LevelNumber = levelNumber;
            // The given approvers are added to the list created by the field initializer; the
            // Approvers setter can later replace that list.
            _approvers.AddRange(approvers);
        }
    }
}
