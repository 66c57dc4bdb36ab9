using System;

namespace TodoTool {
	/// <summary>
	/// One to-do item with its notes, done flag and sub-items. Serializable because copy and paste
	/// carry a deep copy through the clipboard.
	/// </summary>
	[Serializable]
	internal class TodoItem {
		private long id;
		private string text;
		private string longText;
		private TodoItemStatus status = TodoItemStatus.Open;
		private bool expanded = false;
		private TodoItems items;
		/// <summary>
		/// The list that holds this item; set by TodoItems.Add and cleared by TodoItems.Remove.
		/// </summary>
		private TodoItems owner;

		public TodoItem(long id, string text) : this(id, text, string.Empty) {
		}

		public TodoItem(long id, string text, string longText) {
			this.id = id;
			this.text = text;
			// Notes are never null: search and save read them.
			this.longText = longText ?? string.Empty;
			this.items = new TodoItems(this);
		}

		public long Id {
			get { return id; }
			set { id = value; }
		}

		public string Text {
			get { return text; }

			set {
				if ( text != value ) {
					text = value;
					OnChanged(TextChanged);
				}
			}
		}

		public string LongText {
			get { return longText; }

			set {
				if ( longText != value ) {
					longText = value ?? string.Empty;
					OnChanged(LongTextChanged);
				}
			}
		}

		public TodoItemStatus Status {
			get { return status; }

			set {
				if ( status != value ) {
					status = value;
					OnChanged(StatusChanged);
				}
			}
		}

		public bool Expanded {
			get { return expanded; }

			set {
				if ( expanded != value ) {
					expanded = value;
					OnChanged(null);
				}
			}
		}

		public TodoItems Items {
			get { return items; }
		}

		/// <summary>
		/// The item whose Items hold this one; null at the top level and for an item in no list.
		/// </summary>
		public TodoItem Parent {
			get { return owner != null ? owner.Parent : null; }
		}

		internal TodoItems Owner {
			get { return owner; }
			set { owner = value; }
		}

		/// <summary>
		/// Copies text, notes and status through the setters, so that listeners follow.
		/// </summary>
		public void CopyFrom(TodoItem item) {
			Text = item.Text;
			LongText = item.LongText;
			Status = item.Status;
		}

		/// <summary>
		/// Copies everything, the sub-items as new, deep copies.
		/// </summary>
		public void DeepCopyFrom(TodoItem item) {
			CopyFrom(item);
			Id = item.Id;
			Expanded = item.Expanded;
			items = new TodoItems(this);
			foreach ( TodoItem subItem in item.Items ) {
				TodoItem subItemCopy = new TodoItem(0, string.Empty);
				subItemCopy.DeepCopyFrom(subItem);
				items.Add(subItemCopy);
			}
		}

		/// <summary>
		/// Counts this item and every item under it.
		/// </summary>
		public int GetNumChildItems() {
			int num = 1;
			foreach ( TodoItem subItem in items ) {
				num += subItem.GetNumChildItems();
			}
			return num;
		}

		public override string ToString() {
			return text;
		}

		#region Events
		[field: NonSerialized]
		public event EventHandler TextChanged;
		[field: NonSerialized]
		public event EventHandler LongTextChanged;
		[field: NonSerialized]
		public event EventHandler StatusChanged;

		/// <summary>
		/// Marks the list that holds this item as modified, then raises the given event.
		/// </summary>
		private void OnChanged(EventHandler handler) {
			if ( owner != null ) {
				owner.Modified = true;
			}
			if ( handler != null ) {
				handler(this, new EventArgs());
			}
		}
		#endregion
	}
}
