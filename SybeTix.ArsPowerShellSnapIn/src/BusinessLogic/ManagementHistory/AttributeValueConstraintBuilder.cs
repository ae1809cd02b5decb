/*
 * Turns an attribute name and a wildcard pattern into an attribute value constraint. Create checks
 * that the name is a string and that the value is a string or null. PreCreateConstraint then
 * chooses the match kind from the asterisks in the value. Last, Create turns every remaining
 * backslash-asterisk pair into a literal asterisk.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    internal class AttributeValueConstraintBuilder : IAttributeValueConstraintBuilder
    {
        #region PreCreateConstraint

        private static AttributeValueConstraint PreCreateConstraint(string attribute, string value)
        {
            var constraint = new AttributeValueConstraint
            {
                Name = attribute,
                ConstraintType = AttributeValueConstraintType.Equals,
                Value = value
            };

            if (value == null)
            {
                return constraint;
            }

            // A lone asterisk matches any value.
            if (value == "*" )
            {
                constraint.ConstraintType = AttributeValueConstraintType.Any;
                return constraint;
            }

            // A leading asterisk means ends-with, so "*abc" gives EndsWith "abc". This test runs
            // before the trailing test, so "*abc*" gives EndsWith "abc*" and its last asterisk is
            // kept as literal text.
            if (value.StartsWith("*"))
            {
                constraint.Value = value.Substring(1);
                constraint.ConstraintType = AttributeValueConstraintType.EndsWith;
                return constraint;
            }
            
            // A trailing asterisk not preceded by a backslash means starts-with. TrimEnd removes
            // every trailing asterisk, so "ab**" gives StartsWith "ab". By contrast "ab\*" stays
            // Equals and later becomes "ab*".
            if (value.EndsWith("*") && !value.EndsWith(@"\*"))
            {
                constraint.Value = value.TrimEnd(new [] { '*' });
                constraint.ConstraintType = AttributeValueConstraintType.StartsWith;
                return constraint;
            }

            return constraint;
        }
        #endregion PreCreateConstraint
        
        public IAttributeValueConstraint Create(object attribute, object value)
        {
            if (attribute is string == false)
            {
                throw new AttributeConstraintFormatException();
            }
            if ((value != null) && (value is string == false))
            {
                throw new AttributeConstraintFormatException();
            }
            var constraint = PreCreateConstraint(attribute as string, value as string);
            
            if (constraint.Value != null)
            {
                // Unescaping runs after the pattern is classified, so an escaped asterisk is never
                // read as a wildcard.
                constraint.Value = constraint.Value.Replace(@"\*", "*");
            }

            return constraint;
        }
    }
}
