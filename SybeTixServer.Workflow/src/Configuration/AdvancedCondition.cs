/*
 * Models a condition tree that the XML serializer stores as typed child elements, and converts it
 * to and from a flat list of leaf conditions joined by And/Or links. Only a single leaf, an And of
 * leaves, or an Or of leaves and such And groups can be flattened.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SybeTixServer.Workflow.Configuration
{
	public abstract class AdvancedCondition
	{
		[XmlIgnore]
		public IList<AdvancedCondition> Subconditions
		{
			get { return _subconditions; }
			protected set { _subconditions = value; }
		}

		[XmlElement("ScriptCondition", typeof(ScriptCondition))]
		[XmlElement("And", typeof(AndAdvancedCondition))]
		[XmlElement("Or", typeof(OrAdvancedCondition))]
		[XmlElement("PropertyCondition", typeof(PropertyCondition))]
		public AdvancedCondition[] SubconditionsArray
		{
			get
			{
				var arry = new AdvancedCondition[_subconditions.Count];
				_subconditions.CopyTo(arry, 0);
				return arry;
			}

			set
			{
				if (_subconditions.Count > 0)
					_subconditions.Clear();

				if (value == null)
					return;

				foreach (var item in value)
				{
					_subconditions.Add(item);
				}
			}
		}

		/// <summary>
		/// Returns false with empty arrays when the tree is nested deeper than allowed. For
		/// example, Or(And(A,B),C) flattens to [A,And,B,Or,C,Or], which gives conditions [A,B,C]
		/// and links [And,Or,Or].
		/// </summary>
		public bool ToFlatArray(out AdvancedCondition[] conditions, out PropertyConditionLinkOperator[] linkTypes)
		{
			var flatList = new List<AdvancedCondition>();

			if (!ToFlatArrayHelper(flatList, 0))
			{
				conditions = EmptyArray<AdvancedCondition>.Instance;
				linkTypes = EmptyArray<PropertyConditionLinkOperator>.Instance;
				return false;
			}

			// flatList alternates leaf and marker, so half its length, rounded up, is the leaf count.
			conditions = new AdvancedCondition[(flatList.Count + 1) / 2];
			linkTypes = new PropertyConditionLinkOperator[conditions.Length];

			for (var i = 0; i < conditions.Length; ++i)
			{
				conditions[i] = flatList[i * 2];
				var j = i * 2 + 1;
				// A leaf with no following marker, as when the root itself is a leaf, gets And.
				var linkType = j < flatList.Count ? flatList[j].GetType() : typeof(AndAdvancedCondition);
				linkTypes[i] = (linkType == typeof(AndAdvancedCondition)) ? PropertyConditionLinkOperator.And : PropertyConditionLinkOperator.Or;
			}

			return true;
		}

		/// <summary>
		/// Consecutive conditions share one And group until a link of Or closes it, so [A,B,C] with
		/// [And,Or,Or] becomes Or(And(A,B),And(C)), and the last link has no effect. Throws on
		/// unequal lengths or on a nested And/Or, and returns null when empty.
		/// </summary>
		public static AdvancedCondition FromFlatArray(AdvancedCondition[] conditions, PropertyConditionLinkOperator[] linkTypes)
		{
			if (linkTypes.Length != conditions.Length)
				throw new ArgumentException();

			if (conditions.Length == 0)
				return null;

			var rootCondition = (AdvancedCondition)new OrAdvancedCondition();
			AndAdvancedCondition andBound = null;

			for (var i = 0; i < conditions.Length; ++i)
			{
				var condition = conditions[i];

				if (condition is AndAdvancedCondition || condition is OrAdvancedCondition)
					throw new ArgumentException();

				if (andBound == null)
				{
					andBound = new AndAdvancedCondition();
					rootCondition.Subconditions.Add(andBound);
				}

				andBound.Subconditions.Add(condition);

				if (linkTypes[i] == PropertyConditionLinkOperator.Or)
				{
					andBound = null;
				}
			}

			return rootCondition;
		}

		/// <summary>
		/// Level counts the enclosing groups. An Or is allowed only at the root, and an And only at
		/// the root or directly under it; anything else aborts the whole flattening.
		/// </summary>
		private bool ToFlatArrayHelper(List<AdvancedCondition> conditions, int level)
		{
			if (this is OrAdvancedCondition)
			{
				if (level >= 1)
					return false;

				for (var i = 0; i < this._subconditions.Count; ++i)
				{
					if (!this._subconditions[i].ToFlatArrayHelper(conditions, 1))
						return false;

					ReplaceLastCondition_OrAnd(conditions, this);
				}
			}
			else if (this is AndAdvancedCondition)
			{
				if (level >= 2)
					return false;

				for (var i = 0; i < this._subconditions.Count; ++i)
				{
					if (!this._subconditions[i].ToFlatArrayHelper(conditions, 2))
						return false;

					ReplaceLastCondition_OrAnd(conditions, this);
				}
			}
			else
			{
				conditions.Add(this);
			}

			return true;
		}

		/// <summary>
		/// Drops a trailing marker before appending, so when an And group finishes, the enclosing
		/// Or overwrites its last And and marks the group boundary.
		/// </summary>
		private static void ReplaceLastCondition_OrAnd(List<AdvancedCondition> conditions, AdvancedCondition condition)
		{
			var lastIndex = conditions.Count - 1;
			var last = lastIndex >= 0 ? conditions[lastIndex] : null;

			if (last is OrAdvancedCondition || last is AndAdvancedCondition)
				conditions.RemoveAt(lastIndex);
			conditions.Add(condition);
		}

		private IList<AdvancedCondition> _subconditions = EmptyArray<AdvancedCondition>.Instance;
	}
}
