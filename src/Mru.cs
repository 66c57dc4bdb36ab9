using System;
using System.Collections;
using System.Collections.Generic;

namespace TodoTool {
	/// <summary>
	/// Most recently used entries, newest first when enumerated.
	/// </summary>
	internal class Mru<T> : IEnumerable<T> {
		private List<T> items = new List<T>();

		/// <summary>
		/// Makes the entry the newest; an entry already there moves to the front.
		/// </summary>
		public void Add(T item) {
			items.Remove(item);
			items.Insert(0, item);
		}

		public void Remove(T item) {
			items.Remove(item);
		}

		public void Clear() {
			items.Clear();
		}

		public int Count {
			get { return items.Count; }
		}

		/// <summary>
		/// Oldest first: adding the entries back in this order rebuilds the same list.
		/// </summary>
		public T[] ToArray() {
			T[] array = items.ToArray();
			Array.Reverse(array);
			return array;
		}

		public IEnumerator<T> GetEnumerator() {
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return items.GetEnumerator();
		}
	}
}
