/*
 * Builds a list of constraints from a hashtable that maps attribute names to value patterns. Each
 * entry goes to the single-constraint builder, and the results keep the hashtable's enumeration
 * order.
 */
using System.Collections;
using System.Collections.Generic;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    internal class AttributeValueConstraintListBuilder : IAttributeValueConstraintListBuilder
    {
        private readonly IAttributeValueConstraintBuilder constraintBuilder;

        public AttributeValueConstraintListBuilder(IAttributeValueConstraintBuilder constraintBuilder)
        {
            this.constraintBuilder = constraintBuilder;
        }

        IEnumerable<IAttributeValueConstraint> IAttributeValueConstraintListBuilder.Create(Hashtable constraintMap)
        {
            List<IAttributeValueConstraint> constraintList = new List<IAttributeValueConstraint>();
            foreach (DictionaryEntry constraintPair in constraintMap)
            {
                // The as-string casts turn non-string keys and values into null. A null key makes
                // the builder throw AttributeConstraintFormatException. A non-string value arrives
                // as null and yields an Equals constraint with a null value.
                constraintList.Add(constraintBuilder.Create(
                    constraintPair.Key as string, constraintPair.Value as string));
            }
            return constraintList;
        }
    }
}
