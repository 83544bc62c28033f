/*
 * Keeps an ordered list of XmlFile items on CollectionBase, giving typed add, insert, remove,
 * search and read-only indexing that pass straight to its inner List.
 */
using System.Collections;

namespace CyteLix.Objects
{
	public class XmlFileCollection : CollectionBase
	{
		public void Add(XmlFile value)
		{
			this.List.Add(value);
		}

		public void AddRange(XmlFile[] values)
		{
			// Adds items one by one in array order; a null array throws here.
			foreach (XmlFile val in values)
			{
				Add(val);
			}
		}

		public void Remove(XmlFile value)
		{
			this.List.Remove(value);
		}

		public void Insert(int index, XmlFile value)
		{
			this.List.Insert(index, value);
		}

		public bool Contains(XmlFile value)
		{
			return this.List.Contains(value);
		}

		public int IndexOf(XmlFile value)
		{
			return this.List.IndexOf(value);
		}

		public XmlFile this[int index]
		{
			get
			{
				// The as cast gives null, not an exception, if the stored item is not an XmlFile.
				return this.List[index] as XmlFile;
			}
		}
	}
}
