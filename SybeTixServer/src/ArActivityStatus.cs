/*
 * Lists the three outcomes of an activity, each serialized to XML under its own member name.
 */
using System.Xml.Serialization;

namespace SybeTixServer
{
    public enum ArActivityStatus
    {
        [XmlEnum("NotExecuted")]
        NotExecuted,

        [XmlEnum("CompletedSuccessfully")]
        CompletedSuccessfully,

        [XmlEnum("CompletedWithError")]
        CompletedWithError
    }
}
