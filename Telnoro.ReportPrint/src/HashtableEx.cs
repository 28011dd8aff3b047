namespace Telnoro.ReportPrint
{
	using System;
	using System.Collections;

	/// <summary>
	/// A Hashtable that keeps its keys in order: the order they were added, changed by an index
	/// given to Add and by MoveUp/MoveDown.
	/// </summary>
	public class HashtableEx : Hashtable
	{
		private ArrayList keys=new ArrayList();

		public override void Add(object key,object value)
		{
			base.Add(key,value);
			this.keys.Add(key);
		}

		public void Add(object key,object value,int index)
		{
			base.Add(key,value);
			this.keys.Insert(index,key);
		}

		public override void Remove(object key)
		{
			base.Remove(key);
			this.keys.Remove(key);
		}

		public override object this[object key]
		{
			get
			{
				return base[key];
			}
			set
			{
				if(!this.Contains(key))
				{
					this.keys.Add(key);
				}
				base[key]=value;
			}
		}

		public override void Clear()
		{
			base.Clear();
			this.keys.Clear();
		}

		public int GetIndex(object key)
		{
			return this.keys.IndexOf(key);
		}

		public object GetKey(int index)
		{
			return this.keys[index];
		}

		/// <summary>
		/// Swaps the key at index with the one before it; the first key stays.
		/// </summary>
		public void MoveUp(int index)
		{
			if(index>0)
			{
				object key=this.keys[index];
				this.keys[index]=this.keys[index-1];
				this.keys[index-1]=key;
			}
		}

		/// <summary>
		/// Swaps the key at index with the one after it; the last key stays.
		/// </summary>
		public void MoveDown(int index)
		{
			if(index<this.keys.Count-1)
			{
				this.MoveUp(index+1);
			}
		}
	}
}
