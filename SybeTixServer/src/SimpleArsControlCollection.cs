/*
 * Keeps controls in a dictionary keyed by control name with the default case-sensitive string
 * comparison, so names that differ only in case are separate entries.
 */
using System;
using System.Collections.Generic;

namespace SybeTixServer
{
	/// <summary>
	/// Provides a simple implementation of the <see cref="ArsControlCollection"/>
	/// abstract base.
	/// </summary>
	public class SimpleArsControlCollection : ArsControlCollection
	{
		#region Implementors of abstract members
		public override System.Collections.Generic.IEnumerator<ArsControl> GetEnumerator()
		{
			return controls.Values.GetEnumerator();
		}
		public override void Add(ArsControl control)
		{
			if (control == null)
				throw new ArgumentNullException("control");
			// A control with the same name replaces the one already stored.
			controls[control.Name] = control;
		}
		public override bool Remove(string name)
		{
			return controls.Remove(name);
		}
		public override ArsControl this[string name]
		{
			get
			{
				ArsControl result;
				// A missing name leaves result at its default, so the indexer returns null.
				controls.TryGetValue(name, out result);
				return result;
			}
		}
		public override int Count
		{
			get { return controls.Count; }
		}
		public override void CopyTo(ArsControlCollection destination)
		{
			foreach (ArsControl item in controls.Values)
			{
				// The destination receives clones, while copying into an array shares the same
				// control objects.
				destination.Add(item.Clone());
			}
		}
		public override bool Contains(string name)
		{
			return controls.ContainsKey(name);
		}
		public override void Clear()
		{
			controls.Clear();
		}
		public override void CopyTo(ArsControl[] array, int index)
		{
			controls.Values.CopyTo(array, index);
		}
		public override bool IsReadOnly
		{
			get { return false; }
		}
		#endregion

		private Dictionary<string, ArsControl> controls = new Dictionary<string, ArsControl>();
	}
}
