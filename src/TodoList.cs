/*
 * Holds a tree of to-do items in memory and reads and writes it as schema-validated XML in one of
 * two namespace versions, always writing the newer one. Load and Save route through LoadCore and
 * SaveCore, which walk the tree recursively. The version actually read is remembered so callers
 * can tell that saving will upgrade the file. Change tracking flows from the item collection's
 * ModifiedChanged event into this list's Modified property. The Modified and Filename setters
 * raise their own events only on a real change. After each load, item ids come from a counter set
 * one past the largest id found.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Resources;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace TodoTool {
	[Serializable]
	internal enum TodoItemStatus { Open, Done };	

	[Serializable]
	internal class TodoList {
		// note: these namespace names are final and can 
		// never change - they are stored inside the saved files
		// so changing would break file compatibility.
		const string TODO_NAMESPACE_1_0 = "http://www.todo-files.example/ns/todo/1.0";
		const string TODO_NAMESPACE_1_1 = "http://www.todo-files.example/ns/todo/1.1";
		const string SCHEMA_FILENAME = "TodoFileSchema.xsd";
		/// <summary>
		/// The version every save writes; SavingWillUpgrade compares the last loaded version
		/// against it.
		/// </summary>
		const string CURRENT_VERSION = TODO_NAMESPACE_1_1;

		private static ResourceManager rm =
			new ResourceManager(typeof(TodoTool.Resources.TodoList));
		/// <summary>
		/// Built lazily by GetStatusToStringMapping and shared by both status conversions.
		/// </summary>
		private static Dictionary<TodoItemStatus, string> statusToStringMapping;       

		private TodoItems items = new TodoItems(null);
		private string filename;
		private bool modified = false;
		/// <summary>
		/// Namespace of the last file read; it starts at the current version so a new or cleared
		/// list reports no pending upgrade.
		/// </summary>
		private string lastLoadedVersion = CURRENT_VERSION;
		/// <summary>
		/// Next id handed out by CreateNewId; after a load it is one past the largest id in the
		/// tree.
		/// </summary>
		private long nextId = 0;
		private long? lastFocusedId = null;

		/// <summary>
		/// Subscribes to the collection so that its modification state is mirrored into Modified.
		/// </summary>
		public TodoList() {
			items = new TodoItems(null);
			items.ModifiedChanged += new EventHandler(items_ModifiedChanged);
		}

		private void items_ModifiedChanged(object sender, EventArgs e) {
			Modified = items.Modified;
		}

		/// <summary>
		/// A fresh collection needs a fresh subscription, since the handler was attached to the old
		/// instance; resetting the last loaded version makes SavingWillUpgrade false.
		/// </summary>
		public void Clear() {
			items = new TodoItems(null);
			items.ModifiedChanged += new EventHandler(items_ModifiedChanged);
			Filename = null;
			lastLoadedVersion = CURRENT_VERSION;
			lastFocusedId = null;
			ClearModifiedRecursive();
			Modified = false;
		}

		/// <summary>
		/// Filename is set before reading, so on failure Clear resets it to null, leaves the list
		/// empty and false is returned; on success the new collection is subscribed and all flags
		/// cleared, so a freshly loaded file counts as unmodified.
		/// </summary>
		public bool Load(string filename) {
			// Reset first because the LoadItems methods overwrite it with the namespace actually
			// read.
			lastLoadedVersion = CURRENT_VERSION;

			Filename = filename;
			items = LoadCore(filename);

			if ( items != null ) {
				items.ModifiedChanged += new EventHandler(items_ModifiedChanged);
				ClearModifiedRecursive();
				Modified = false;
				return true;
			} else {
				Clear();
				return false;
			}
		}

		/// <summary>
		/// Always writes the current version, so SavingWillUpgrade turns false afterwards; it
		/// returns true unconditionally, and a write error from SaveCore propagates as an
		/// exception.
		/// </summary>
		public bool Save(string filename) {
			Filename = filename;
			SaveCore(filename, items);
			ClearModifiedRecursive();
			Modified = false;
			lastLoadedVersion = CURRENT_VERSION;
			return true;
		}

		public void ClearModifiedRecursive() {
			items.ClearModifiedRecursive();
		}

		/// <summary>
		/// Post-increment: with nextId at 8 the call returns 8 and leaves 9.
		/// </summary>
		public long CreateNewId() {
			return nextId++;
		}

		/// <summary>
		/// Depth-first search over the whole tree; returns null when no item has the id.
		/// </summary>
		public TodoItem FindItemById(long id) {
			return FindItemByIdRecursive(items, id);
		}

		public TodoItems Items { 
			get { return items; } 
		}
		
		public string Filename { 
			get { return filename; } 

			set {
				if ( filename != value ) {
					filename = value;
					OnFilenameChanged();
				}
			}
		}

		public bool Modified { 
			get { return modified; } 
			
			set {
				if ( modified != value ) {
					modified = value;
					OnModifiedChanged();
				}
			}
		}

		/// <summary>
		/// True after loading a 1.0 file, since the next save rewrites it in the 1.1 namespace.
		/// </summary>
		public bool SavingWillUpgrade {
			get {
				return lastLoadedVersion != CURRENT_VERSION;
			}
		}

		public long? LastFocusedId {
			get { 
				return lastFocusedId; 
			} 

			// Setting the last focused item marks the list modified, because the value is stored
			// on the saved file's root element.
			set {
				if ( lastFocusedId != value) {
					lastFocusedId = value;
					Modified = true;
					OnModifiedChanged();
				}
			}
		}

		#region Events
		public event EventHandler FilenameChanged;
		public event EventHandler ModifiedChanged;

		protected virtual void OnFilenameChanged() {
			if ( FilenameChanged != null ) {
				FilenameChanged(this, new EventArgs());
			}
		}

		protected virtual void OnModifiedChanged() {
			if ( ModifiedChanged != null ) {
				ModifiedChanged(this, new EventArgs());
			}
		}
		#endregion


		#region Load & Save
		// load/save from/to XML
		private TodoItems LoadCore(string filename) {
			try {
				// The schema is expected next to the executable: the startup path, then a
				// separator, then the schema file name.
				string schemaFileName = Path.DirectorySeparatorChar + SCHEMA_FILENAME;
				using ( FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read) ) {
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.Schemas.Add(null, Application.StartupPath + schemaFileName);
					// With schema validation on the reader, an invalid file throws during the Load
					// call below and is caught as an XmlSchemaException.
					settings.ValidationType = ValidationType.Schema;
					using ( XmlReader reader = XmlReader.Create(fs, settings) ) {
				
						XmlDocument xmlDoc = new XmlDocument();
						xmlDoc.Load(reader);
						xmlDoc.Validate(validationEventHandler);
						// The file is read into a fresh collection, which Load subscribes to once.
						items = new TodoItems(null);

						// The root's namespace selects the parser; only the 1.1 format stores a
						// focused item, so a 1.0 file clears it.
						if ( xmlDoc.DocumentElement.NamespaceURI == TODO_NAMESPACE_1_0 ) {
							LoadItems_1_0(xmlDoc.DocumentElement, items);
							lastFocusedId = null;
						} else if ( xmlDoc.DocumentElement.NamespaceURI == TODO_NAMESPACE_1_1 ) {
							LoadItems_1_1(xmlDoc.DocumentElement, items);

							lastFocusedId = null;
							// A missing attribute or the value none yields null; otherwise the
							// text is parsed with the invariant culture, so "42" gives 42.
							if ( xmlDoc.DocumentElement.HasAttribute("lastfocused") ) {
								// avoid exception if file version is 1.1 but attribute is missing:
								if ( xmlDoc.DocumentElement.GetAttribute("lastfocused") != "none" ) {
									lastFocusedId = Int64.Parse(
										xmlDoc.DocumentElement.GetAttribute("lastfocused"),
										NumberFormatInfo.InvariantInfo);
								}
							}
						}

						// The parsed tree is handed back as unmodified.
						items.Modified = false;
						return items;
					}
				}

			} catch ( XmlException e ) {
				// Only XML and schema errors are caught: each shows a localized message box and
				// yields null, which makes Load clear the list; other exceptions, such as a
				// missing file, reach Load's caller.
				MessageBox.Show(String.Format(rm.GetString("Error_XML"), e.Message), 
					rm.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			} catch ( XmlSchemaException e ) {
				MessageBox.Show(String.Format(rm.GetString("Error_XML_Schema"), e.Message),
					rm.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
		}

		private void SaveCore(string filename, TodoItems items) {
			XmlDocument xmlDoc = new XmlDocument();
			XmlDeclaration xmlDecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
			xmlDoc.AppendChild(xmlDecl);

			// Saving always uses the 1.1 namespace; lastfocused holds the item id or none.
			XmlElement rootElem = xmlDoc.CreateElement("todo", TODO_NAMESPACE_1_1);
			xmlDoc.AppendChild(rootElem);
			rootElem.SetAttribute("lastfocused", lastFocusedId == null ? 
				"none" : lastFocusedId.Value.ToString(NumberFormatInfo.InvariantInfo));

			SaveItems_1_1(rootElem, items);
			// Writes the document to the given path, replacing any existing file.
			xmlDoc.Save(filename);
			items.Modified = false;
		}

		/// <summary>
		/// 1.0 items carry no id attribute, so each gets one from CreateNewId in document order,
		/// parents before their children. Non-element nodes and elements of other names or
		/// namespaces are skipped, and each recursion level sets lastLoadedVersion and recomputes
		/// nextId from the whole tree.
		/// </summary>
		private void LoadItems_1_0(XmlElement parentElem, TodoItems parentItems) {
			foreach ( XmlNode childNode in parentElem.ChildNodes ) {
				if ( ! ( childNode is XmlElement )) continue;
				XmlElement childElem = childNode as XmlElement;
				if ( childElem.LocalName != "item" || childElem.NamespaceURI != TODO_NAMESPACE_1_0 ) continue;

				// read single item
				string text = childElem.GetAttribute("text");
				string status = childElem.GetAttribute("status");
				XmlElement longTextElem = null;
				foreach ( XmlNode node in childElem.ChildNodes ) {
					if ( ! ( node is XmlElement )) continue;
					XmlElement elem = node as XmlElement;
					if ( elem.LocalName != "longtext" || elem.NamespaceURI != TODO_NAMESPACE_1_0 ) continue;
					longTextElem = elem;
					break;
				}
				// Long text is stored in a CDATA section with LF line breaks and converted to CRLF
				// for use in memory.
				string longText = NormalizeLinebreaksToCRLF(
					(longTextElem.FirstChild as XmlCDataSection).Value);

				XmlElement subitemsElem = null;
				foreach ( XmlNode node in childElem.ChildNodes ) {
					if ( ! ( node is XmlElement )) continue;
					XmlElement elem = node as XmlElement;
					if ( elem.LocalName != "subitems" || elem.NamespaceURI != TODO_NAMESPACE_1_0 ) continue;
					subitemsElem = elem;
					break;
				}

				// create new item
				TodoItem todoItem = new TodoItem(CreateNewId(), text, longText);
				todoItem.Status = StringToStatus(status);
				parentItems.Add(todoItem);

				// read subitems of this item
				LoadItems_1_0(subitemsElem, todoItem.Items);
			}

			lastLoadedVersion = TODO_NAMESPACE_1_0;
			DetermineNextId();
		}

		/// <summary>
		/// Same walk as the 1.0 reader, but ids and the expanded flag are read from attributes
		/// instead of being generated.
		/// </summary>
		private void LoadItems_1_1(XmlElement parentElem, TodoItems parentItems) {
			foreach ( XmlNode childNode in parentElem.ChildNodes ) {
				if ( ! ( childNode is XmlElement )) continue;
				XmlElement childElem = childNode as XmlElement;
				if ( childElem.LocalName != "item" || childElem.NamespaceURI != TODO_NAMESPACE_1_1 ) continue;

				// read single item
				long id = Int64.Parse(childElem.GetAttribute("id"), NumberFormatInfo.InvariantInfo);
				string text = childElem.GetAttribute("text");
				string status = childElem.GetAttribute("status");
				string expanded = childElem.GetAttribute("expanded");
				XmlElement longTextElem = null;
				foreach ( XmlNode node in childElem.ChildNodes ) {
					if ( ! ( node is XmlElement )) continue;
					XmlElement elem = node as XmlElement;
					if ( elem.LocalName != "longtext" || elem.NamespaceURI != TODO_NAMESPACE_1_1 ) continue;
					longTextElem = elem;
					break;
				}
				string longText = NormalizeLinebreaksToCRLF(
					(longTextElem.FirstChild as XmlCDataSection).Value);

				XmlElement subitemsElem = null;
				foreach ( XmlNode node in childElem.ChildNodes ) {
					if ( ! ( node is XmlElement )) continue;
					XmlElement elem = node as XmlElement;
					if ( elem.LocalName != "subitems" || elem.NamespaceURI != TODO_NAMESPACE_1_1 ) continue;
					subitemsElem = elem;
					break;
				}

				// create new item
				TodoItem todoItem = new TodoItem(id, text, longText);
				todoItem.Status = StringToStatus(status);
				todoItem.Expanded = StringToBool(expanded);
				parentItems.Add(todoItem);

				// read subitems of this item
				LoadItems_1_1(subitemsElem, todoItem.Items);
			}

			lastLoadedVersion = TODO_NAMESPACE_1_1;
			DetermineNextId();
		}

		private void SaveItems_1_0(XmlElement parentElem, TodoItems items) {
			foreach ( TodoItem item in items ) {
				// create main item elem
				XmlElement itemElem = parentElem.OwnerDocument.CreateElement("item", 
                    TODO_NAMESPACE_1_0);
				parentElem.AppendChild(itemElem);

				// set attributes
				itemElem.SetAttribute("text", item.Text);
				itemElem.SetAttribute("status", StatusToString(item.Status));

				// create longtext elem
				XmlElement longTextElem = parentElem.OwnerDocument.CreateElement("longtext", 
					TODO_NAMESPACE_1_0);
				itemElem.AppendChild(longTextElem);
				string s = NormalizeLinebreaksToLF(item.LongText);
				longTextElem.AppendChild(parentElem.OwnerDocument.CreateCDataSection(s));

				// create subitems parent elem
				XmlElement subitemsElem = parentElem.OwnerDocument.CreateElement("subitems", 
					TODO_NAMESPACE_1_0);
				itemElem.AppendChild(subitemsElem);

				// write subitems recursively
				SaveItems_1_0(subitemsElem, item.Items);
			}
		}


		/// <summary>
		/// Mirror of LoadItems_1_1: each item becomes an item element with id, text, status and
		/// expanded attributes, a longtext child holding LF-normalized CDATA, and a subitems child
		/// filled recursively.
		/// </summary>
		private void SaveItems_1_1(XmlElement parentElem, TodoItems items) {
			foreach ( TodoItem item in items ) {
				// create main item elem
				XmlElement itemElem = parentElem.OwnerDocument.CreateElement("item", 
                    TODO_NAMESPACE_1_1);
				parentElem.AppendChild(itemElem);

				// set attributes
				itemElem.SetAttribute("id", item.Id.ToString(NumberFormatInfo.InvariantInfo));
				itemElem.SetAttribute("text", item.Text);
				itemElem.SetAttribute("status", StatusToString(item.Status));
				itemElem.SetAttribute("expanded", BoolToString(item.Expanded));

				// create longtext elem
				XmlElement longTextElem = parentElem.OwnerDocument.CreateElement("longtext", 
					TODO_NAMESPACE_1_1);
				itemElem.AppendChild(longTextElem);
				string s = NormalizeLinebreaksToLF(item.LongText);
				longTextElem.AppendChild(parentElem.OwnerDocument.CreateCDataSection(s));

				// create subitems parent elem
				XmlElement subitemsElem = parentElem.OwnerDocument.CreateElement("subitems", 
					TODO_NAMESPACE_1_1);
				itemElem.AppendChild(subitemsElem);

				// write subitems recursively
				SaveItems_1_1(subitemsElem, item.Items);
			}
		}

		private void validationEventHandler(object sender, ValidationEventArgs e) {
		}

		/// <summary>
		/// Example: ids 3 and 7, with 7 nested, give a maximum of 7 and nextId 8; an empty tree
		/// gives 1, since the maximum starts at 0.
		/// </summary>
		private void DetermineNextId() {
			long maxId = DetermineNextIdRecursive(items);
			nextId = maxId + 1;
		}

		/// <summary>
		/// Returns the largest id in the subtree, or 0 when it is empty.
		/// </summary>
		private long DetermineNextIdRecursive(TodoItems items) {
			long maxId = 0;
			foreach ( TodoItem item in items ) {
				long maxIdInSubitems = DetermineNextIdRecursive(item.Items);
				maxId = Math.Max(maxId, maxIdInSubitems);
				maxId = Math.Max(maxId, item.Id);
			}
			return maxId;
		}

		private TodoItem FindItemByIdRecursive(TodoItems items, long id) {
			foreach ( TodoItem item in items ) {
				if ( item.Id == id ) {
					return item;
				}

				TodoItem foundItem = FindItemByIdRecursive(item.Items, id);
				if ( foundItem != null ) {
					return foundItem;
				}
			}

			return null;
		}

		/// <summary>
		/// Turns each lone LF and each CRLF pair into CRLF, while a lone CR is copied unchanged;
		/// for example "a\nb\r\nc" becomes "a\r\nb\r\nc".
		/// </summary>
		private static string NormalizeLinebreaksToCRLF(string s) {
			StringBuilder sb = new StringBuilder();
			for ( int i = 0; i < s.Length; i++ ) {
				if ( s[i] == '\n' ) {
					sb.Append("\r\n");
				} else if ( s[i] == '\r' && i < s.Length - 1 && s[i+1] == '\n' ) {
					sb.Append("\r\n");
					i++;
				} else {
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Inverse of the CRLF normalizer: "a\r\nb" becomes "a\nb", and a lone CR is still kept.
		/// </summary>
		private static string NormalizeLinebreaksToLF(string s) {
			StringBuilder sb = new StringBuilder();
			for ( int i = 0; i < s.Length; i++ ) {
				if ( s[i] == '\n' ) {
					sb.Append('\n');
				} else if ( s[i] == '\r' && i < s.Length - 1 && s[i+1] == '\n' ) {
					sb.Append("\n");
					i++;
				} else {
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		private static Dictionary<TodoItemStatus, string> GetStatusToStringMapping() {
			// Rebuilt when null or empty; the static field is shared by all instances.
			if ( (statusToStringMapping == null) || (statusToStringMapping.Count == 0) ) {
				statusToStringMapping = new Dictionary<TodoItemStatus, string>();
				statusToStringMapping.Add(TodoItemStatus.Open, "open");
				statusToStringMapping.Add(TodoItemStatus.Done, "done");
			}
			return statusToStringMapping;
		}

		private static string StatusToString(TodoItemStatus todoItemStatus) {
			Dictionary<TodoItemStatus, string> mapping = GetStatusToStringMapping();
			if ( mapping.ContainsKey(todoItemStatus) ) {
				return mapping[todoItemStatus];
			} else {
				// A status without a mapping is written as an empty string.
				return String.Empty;
			}
		}

		/// <summary>
		/// Reverse lookup by value; any unknown text, such as an empty attribute, falls back to
		/// Open.
		/// </summary>
		private static TodoItemStatus StringToStatus(string status) {
			Dictionary<TodoItemStatus, string> mapping = GetStatusToStringMapping();
			foreach ( KeyValuePair<TodoItemStatus, string> keyValuePair in mapping ) {
				if ( keyValuePair.Value == status ) {
					return keyValuePair.Key;
				}
			}
			return TodoItemStatus.Open; // default
		}

		/// <summary>
		/// Only the exact strings true and 1 count as true; the comparison is case-sensitive, so
		/// True gives false.
		/// </summary>
		private static bool StringToBool(string s) {
			return s == "true" || s == "1";
		}

		private static string BoolToString(bool b) {
			return b ? "true" : "false";
		}
		#endregion
	}
}
