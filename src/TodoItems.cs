using System;
using System.Collections;
using System.Collections.Generic;

namespace TodoTool {
	/// <summary>
	/// The sub-items of one item, or the top level of a list when the parent is null. Modified
	/// turns true on any change in the tree below and passes up to the lists above.
	/// </summary>
	[Serializable]
	internal class TodoItems : IEnumerable<TodoItem> {
		private List<TodoItem> items = new List<TodoItem>();
		private TodoItem parent;
		private bool modified = false;

		public TodoItems(TodoItem parent) {
			this.parent = parent;
		}

		public void Add(TodoItem item) {
			items.Add(item);
			item.Owner = this;
			Modified = true;
		}

		public void Remove(TodoItem item) {
			if ( items.Remove(item) ) {
				item.Owner = null;
				Modified = true;
			}
		}

		public int Count {
			get { return items.Count; }
		}

		internal TodoItem Parent {
			get { return parent; }
		}

		/// <summary>
		/// True when every item here is done; with recursive, every item below them too.
		/// </summary>
		public bool AreAllDone(bool recursive) {
			foreach ( TodoItem item in items ) {
				if ( item.Status != TodoItemStatus.Done ) {
					return false;
				}
				if ( recursive && ! item.Items.AreAllDone(true) ) {
					return false;
				}
			}
			return true;
		}

		public bool Modified {
			get { return modified; }

			set {
				if ( modified != value ) {
					modified = value;
					OnModifiedChanged();
				}
				if ( value && parent != null && parent.Owner != null ) {
					parent.Owner.Modified = true;
				}
			}
		}

		public void ClearModifiedRecursive() {
			foreach ( TodoItem item in items ) {
				item.Items.ClearModifiedRecursive();
			}
			Modified = false;
		}

		public IEnumerator<TodoItem> GetEnumerator() {
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return items.GetEnumerator();
		}

		#region Events
		[field: NonSerialized]
		public event EventHandler ModifiedChanged;

		protected virtual void OnModifiedChanged() {
			if ( ModifiedChanged != null ) {
				ModifiedChanged(this, new EventArgs());
			}
		}
		#endregion
	}
}
