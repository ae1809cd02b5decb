/*
 * Maps an execution report item type to its matching XML class or in-memory class. FromXmlObject
 * picks the class by the XML item's Type and then lets the new item fill itself through
 * InternalFromXmlObject. GetOperationByID is a static delegate field that callers may assign. It
 * is null until then, and it is not invoked in this file.
 */
using System;
using System.Collections.Generic;

using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;
using SybeTixServer.ARSAdministration;

namespace SybeTixServer.Common.Services
{
	public static class ExecutionReportProvider
	{
		public static GetOperationByIDMethod GetOperationByID;
		
		public delegate Operation GetOperationByIDMethod(string id);

		public static XmlExecutionReportBaseItem CreateXmlReportItem(ExecutionReportItemType type)
		{
			switch (type)
			{
				case ExecutionReportItemType.Section:
					return new XmlExecutionReportSection();
					
				case ExecutionReportItemType.Operation:
					return new XmlExecutionReportOperationItem();

				case ExecutionReportItemType.AttributeTable:
					return new XmlExecutionReportAttributeTableItem();

				case ExecutionReportItemType.ObjectList:
					return new XmlExecutionReportObjectListItem();

				case ExecutionReportItemType.List:
					return new XmlExecutionReportList();

				case ExecutionReportItemType.Text:
				// Unknown type values fall back to a text item, so this never returns null.
				default:
					return new XmlExecutionReportTextItem();
			}
		}

		public static ExecutionReportBaseItem FromXmlObject(XmlExecutionReportBaseItem xmlObject)
		{
			if (xmlObject == null)
				throw new ArgumentNullException("xmlObject");

			ExecutionReportBaseItem reportItem;

			switch (xmlObject.Type)
			{
				case ExecutionReportItemType.Section:
					reportItem = new ExecutionReportSection();
					break;
				case ExecutionReportItemType.Operation:
					reportItem = new ExecutionReportOperationItem();
					break;
				case ExecutionReportItemType.ObjectList:
					reportItem = new ExecutionReportObjectListItem();
					break;
				case ExecutionReportItemType.List:
					reportItem = new ExecutionReportList();
					break;
				case ExecutionReportItemType.AttributeTable:
					reportItem = new ExecutionReportAttributeTableItem();
					break;
				case ExecutionReportItemType.Text:
				// The two switches must stay in step. A new type needs a case in each one, or it
				// silently becomes a text item.
				default:
					reportItem = new ExecutionReportTextItem();
					break;
			}

			// The concrete item reads its own fields from the XML object, so this method only
			// chooses the class.
			reportItem.InternalFromXmlObject(xmlObject);

			return reportItem;
		}
	}
}
