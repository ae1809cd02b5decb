using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services
{
    /// <summary>
    /// These are public static fields rather than constants, so any code can reassign them at run
    /// time.
    /// </summary>
    public static class ExecutionReportConstants
    {
        /// <summary>
        /// Stage prefixes. Their use is not shown here.
        /// </summary>
        public static string PreStage = "PRE_";
        public static string PostStage = "POST_";

        // Error section constants
        public static string ApprovalBypassed = "ApprovalBypassed";

        // ApprovalTask attributes sectionID
        public static string ApprovalAttributes = "ApprovalAttributes";

        // approval task details section Info
        public static string ApprovalTaskDetails = "ApprovalTaskDetails";

        // Approval task settings Info
        public static string ApprovalTaskSettings = "ApprovalTaskSettings";

        // SectionID prefixes constants
        public static string TextItemIDPrefix = "TextItem";
        public static string OperationItemIDPrefix = "OperationItem";
        public static string ListIDPrefix = "List";

        // DefaultValues
        public static string DefaultAttributeTableID = "DefaultAttributeTableID";
        public static string DefaultObjectListID = "DefaultObjectListID";
        public static string DefaultColumn1Name = "Name";
        public static string DefaultColumn2Name = "Old value";
        public static string DefaultColumn3Name = "New value";
    }

    public static class ArsTraverseExtensions
    {
        // Traverse the collection. All root nodes are served first, then the descendants of each root node.
        public static IEnumerable<T> TraverseCollection<T>(this IEnumerable<T> rootNodes, Func<T, IEnumerable<T>> children)
        {
            foreach (T node in rootNodes)  // first iterate over the top collection
            {                            
                yield return node;     // serve each up
            }

            foreach (T node in rootNodes)  // then iterate over the top collection again
            {
                // children must not return null, because SelectMany would fail on it. A cyclic
                // graph never terminates.
                IEnumerable<T> subnodes = children(node); // ask this node for its kids
 
				// recurse into each kid till there are no more.
                foreach (T subnode in subnodes.SelectMany(n => n.TraverseSingle(children)))
                    yield return subnode;
            }
        }

        // Traverse this item. It calls the children function and recurses into its results
        public static IEnumerable<T> TraverseSingle<T>(this T rootNode, Func<T, IEnumerable<T>> children)
        {
            yield return rootNode;  // serve this one up
            
            IEnumerable<T> subnodes = children(rootNode); // ask this item for its kids
            
			// recurse into each kid till there are no more.
            foreach (T subnode in subnodes.SelectMany(n => n.TraverseSingle(children)))
                yield return subnode;
        }
    }

    public class ExecutionReportContext
    {
        public string SectionID;
        public string WorkflowName;
        public Guid WorkflowGuid;
        public bool IsActivitySection;
        public string ActivityTarget;

        public ExecutionReportContext(
            string sectionID, string workflowName, Guid workflowGuid, bool isActivitySection, string activityTarget)
        {
            SectionID = sectionID;
            WorkflowName = workflowName;
            WorkflowGuid = workflowGuid;
            IsActivitySection = isActivitySection;
            ActivityTarget = activityTarget;
        }
    }
}
