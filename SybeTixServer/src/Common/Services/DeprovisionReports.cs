/*
 * Wraps a single report element in a REPORTS root for XML serialization.
 */
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services
{
    [XmlRoot( ElementName = "REPORTS", Namespace = "urn:schemas-quest-com:ActiveRolesServer" )]
    public class DeprovisionReports
    {
        /// <summary>
        /// Starts non-null, so Report needs no null check unless a caller assigns null.
        /// </summary>
        private DeprovisionReport _report = new DeprovisionReport();

        [XmlElement( ElementName = "REPORT" )]
        public DeprovisionReport Report
        {
            get
            {
                return _report;
            }
            set
            {
                _report = value;
            }
        }
    }
}
