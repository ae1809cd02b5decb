/*
 * Turns a Hashtable map of constraints into a sequence of attribute value constraints.
 */
using System.Collections;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IAttributeValueConstraintListBuilder
    {
        IEnumerable<IAttributeValueConstraint> Create(Hashtable constraintMap);
    }
}
