/*
 * Declares turning the entries of a Hashtable constraint map into a sequence of constraints.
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
