// Stand-in for the execution-report COM interfaces of the management service's type library (IEDSReport and the IEDSReport*Item family, with their enums), as the contract library's ExecutionReport implements them: called members only.
using System.Collections.Generic;

namespace SybeTixServer.ARSAdministration
{
    public enum ExecutionReportItemType
    {
        Text,
        Section,
        Operation,
        AttributeTable,
        ObjectList,
        List
    }

    public enum ExecutionReportItemStatus
    {
        None,
        Failed
    }

    public enum ExecutionReportObjectItemType
    {
        None
    }

    public interface IEDSReport
    {
        IEDSReportSection GetCurrentSection();
    }

    public interface IEDSReportEx
    {
        IEDSReportSectionEx GetCurrentSection();

        IEDSReportSectionEx AddSection(string id);

        IEDSReportSectionEx GetSection(string id);
    }

    public interface IEDSReportItem
    {
    }

    public interface IEDSReportSection
    {
    }

    public interface IEDSReportSectionEx
    {
    }

    public interface IEDSReportTextItem
    {
        string Title { get; set; }

        string Description { get; set; }
    }

    public interface IEDSReportOperationItem
    {
    }

    public interface IEDSReportAttributeTableItem
    {
        string Column1Name { get; set; }

        string Column2Name { get; set; }

        string Column3Name { get; set; }
    }

    public interface IEDSReportAttributeItem
    {
        IList<object> OldValues { get; }

        IList<object> NewValues { get; }
    }

    public interface IEDSReportObjectListItem
    {
        IEDSReportObjectItem AddObjectItem(string target);
    }

    public interface IEDSReportObjectItem
    {
        ExecutionReportObjectItemType Type { get; set; }

        string DisplayName { get; set; }

        string Description { get; set; }
    }
}
