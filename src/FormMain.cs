namespace TodoTool {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Resources;
    using System.Windows.Forms;

    public partial class FormMain : Form {
        /// <summary>
        /// Name of the private clipboard format. Copy, Paste and HaveClipboardTodoItem each
        /// register it with DataFormats.GetFormat, so all three use the same format.
        /// </summary>
        private static string CLIPBOARD_DATAFORMAT_NAME = "TodoTool/ClipboardDataFormat/1";
        /// <summary>
        /// Source of the localized captions, questions and error texts used in the message boxes
        /// and window title.
        /// </summary>
        private static ResourceManager rm = new ResourceManager(typeof(TodoTool.Resources.FormMain));

        /// <summary>
        /// Predicate that SearchTodoItemsRecursive uses to decide whether an item matches the
        /// search.
        /// </summary>
        private delegate bool ItemCompareDelegate(TodoItem item);
        /// <summary>
        /// Action that SearchTodoItemsRecursive runs on each matching item; SearchTodoItems uses it
        /// to add the item to the result list.
        /// </summary>
        private delegate void ItemFoundDelegate(TodoItem item);

        /// <summary>
        /// The list being edited. CreateNewTodoList replaces it on every new or open and moves the
        /// ModifiedChanged and FilenameChanged subscriptions to the new instance.
        /// </summary>
        private TodoList todoList;
        /// <summary>
        /// Set on a right mouse-up and cleared again by the menu's Closing handler, so it is
        /// non-null only while the menu is open. UpdateButtons reads it to enable the node-specific
        /// menu items.
        /// </summary>
        private TreeNode contextMenuSubjectNode; // the node where the context menu is being opened for
        private TreeNode contextMenuSavedSelectedNode; // saved selectednode
        /// <summary>
        /// Filled by the Closing handler before it clears contextMenuSubjectNode; every
        /// context-menu Click handler reads this field, so they still have the clicked node.
        /// </summary>
        private TreeNode contextMenuSubjectNode2; // the node where the context menu was opened for
        private Mru<string> mru = new Mru<string>();
        /// <summary>
        /// While this is above zero, BeforeCheck returns at once and lets every check change
        /// through, including changes to items that have children.
        /// </summary>
        private int updateStatiLock;
        private IntPtr nextClipboardViewer; // the window after this one in the clipboard viewer chain
        /// <summary>
        /// Guard that keeps repeated calls harmless. The constructor and Load both register, so
        /// without it the window would be inserted into the viewer chain twice and the saved next
        /// viewer would be lost.
        /// </summary>
        private bool clipboardMonitorRegistered;

        /// <summary>
        /// Reading Handle inside RegisterClipboardMonitor creates the window handle here if it does
        /// not exist yet. UpdateSideBarControls collapses the empty search panel before the form is
        /// first shown.
        /// </summary>
        public FormMain() {
            InitializeComponent();
            // Mono sizes a tool strip text box to its text; the minimum keeps the designed width.
            toolStripTextBoxSearch.TextBox.MinimumSize = toolStripTextBoxSearch.Size;
            RegisterClipboardMonitor();
            UpdateSideBarControls();
        }

        private void FormMain_Load(object sender, EventArgs e) {
            RegisterClipboardMonitor();

            // ApplicationSettingsBase.Upgrade copies values saved by an earlier application
            // version; the flag is then cleared so later starts skip this step.
            if (TodoTool.Properties.Settings.Default.NeedToUpgrade) {
                TodoTool.Properties.Settings.Default.Upgrade();
                TodoTool.Properties.Settings.Default.NeedToUpgrade = false;
            }
            this.Location = TodoTool.Properties.Settings.Default.FormMainLocation;
            this.Size = TodoTool.Properties.Settings.Default.FormMainSize;
            // The saved StringCollection is null before the first save, so the list stays empty in
            // that case.
            mru.Clear();
            if (TodoTool.Properties.Settings.Default.RecentTodoLists != null) {
                foreach(string s in TodoTool.Properties.Settings.Default.RecentTodoLists) {
                    mru.Add(s);
                }
            }
            // Restores the splitter position saved at close, before any list is loaded.
            this.splitContainer.SplitterDistance = TodoTool.Properties.Settings.Default.LastSidebarSplitterPos;
            // A file passed on the command line takes priority over the list that was open last
            // time.
            string lastTodoList = Program.Arguments.Length > 0 ? Program.Arguments[0] : TodoTool.Properties.Settings.Default.LastLoadedTodoList;
            // An empty or missing path falls back to a fresh list. OpenTodoList fills, focuses and
            // updates buttons by itself, but CreateNewTodoList does none of that, so the else
            // branch does it here.
            if (lastTodoList != null && lastTodoList.Length > 0 && File.Exists(lastTodoList)) {
                OpenTodoList(lastTodoList);
            }
            else {
                CreateNewTodoList();
                FillTreeView();
                FocusNode(todoList.LastFocusedId);
                UpdateButtons();
            }
            // Autosave runs from here on, once there is a list.
            timer.Start();
        }

        /// <summary>
        /// Runs only after FormClosing has allowed the close, and stores what Load reads back on
        /// the next start.
        /// </summary>
        private void FormMain_FormClosed(object sender, FormClosedEventArgs e) {
            TodoTool.Properties.Settings.Default.FormMainLocation = this.Location;
            TodoTool.Properties.Settings.Default.FormMainSize = this.Size;
            // Filename is null for a list that was never saved, and Load then treats the stored
            // value like an empty path.
            TodoTool.Properties.Settings.Default.LastLoadedTodoList = todoList.Filename;
            // The collection is created on first use, or emptied and refilled from the mru so that
            // its order and contents match the in-memory list exactly.
            if (TodoTool.Properties.Settings.Default.RecentTodoLists == null) {
                TodoTool.Properties.Settings.Default.RecentTodoLists = new System.Collections.Specialized.StringCollection();
            }
            else {
                TodoTool.Properties.Settings.Default.RecentTodoLists.Clear();
            }
            TodoTool.Properties.Settings.Default.RecentTodoLists.AddRange(mru.ToArray());
            TodoTool.Properties.Settings.Default.LastSidebarSplitterPos = this.splitContainer.SplitterDistance;
            TodoTool.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Yes saves first and keeps the form open if the save fails or its dialog is cancelled. No
        /// discards changes, and Cancel keeps the form open. The clipboard chain is left only when
        /// the close actually goes ahead.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e) {
            if (todoList.Modified) {
                switch (MessageBox.Show(rm.GetString("Question_Modified_Close"), rm.GetString("Question"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) {
                    case DialogResult.No:
                        break;
                    case DialogResult.Yes:
                        if (!SaveTodoList()) {
                            e.Cancel = true;
                            return;
                        }
                        break;
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        return;
                }
            }
            UnregisterClipboardMonitor();
        }

        /// <summary>
        /// KeyPreview is on, so Ctrl+S reaches the form whichever control has focus. It saves only
        /// when there are unsaved changes.
        /// </summary>
        private void FormMain_KeyDown(object sender, KeyEventArgs e) {
            switch (e.KeyCode) {
                case Keys.S:
                    if (e.Control && todoList.Modified) {
                        SaveTodoList();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the first dropped file is opened. The effect check relies on DragEnter and DragOver
        /// having allowed Copy, and Cancel in the prompt keeps the current list.
        /// </summary>
        private void FormMain_DragDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop) && e.Effect == DragDropEffects.Copy) {
                string[] filenames = e.Data.GetData(DataFormats.FileDrop) as string[];
                // The as-cast gives null if the data is not a string array, which FileDrop data
                // normally is.
                if (filenames.Length > 0) {
                    if (todoList.Modified) {
                        switch (MessageBox.Show(rm.GetString("Question_Modified_Open_DragDrop"), rm.GetString("Question"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) {
                            case DialogResult.Yes:
                                if (SaveTodoList()) {
                                    OpenTodoList(filenames[0]);
                                }
                                break;
                            case DialogResult.No:
                                OpenTodoList(filenames[0]);
                                break;
                        }
                    }
                    else {
                        OpenTodoList(filenames[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Accepts file drops only. Masking with AllowedEffect makes the effect None when the drag
        /// source does not allow copying, so DragDrop then ignores it.
        /// </summary>
        private void FormMain_DragEnter(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = e.AllowedEffect & DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Repeats the DragEnter decision on every move so the cursor stays consistent while
        /// dragging over the form.
        /// </summary>
        private void FormMain_DragOver(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = e.AllowedEffect & DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Same prompt pattern as the open handlers: Yes saves and goes on only if the save
        /// succeeded, No discards, and Cancel does nothing.
        /// </summary>
        private void toolStripButtonNewTodoList_Click(object sender, EventArgs e) {
            if (todoList.Modified) {
                switch (MessageBox.Show(rm.GetString("Question_Modified_New"), rm.GetString("Question"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) {
                    case DialogResult.Yes:
                        if (SaveTodoList()) {
                            this.NewTodoList();
                        }
                        break;
                    case DialogResult.No:
                        this.NewTodoList();
                        break;
                }
            }
            else {
                this.NewTodoList();
            }
        }

        /// <summary>
        /// Opens through the file dialog. For a modified list, the new list is only opened after a
        /// successful save or an explicit No.
        /// </summary>
        private void toolStripSplitButtonOpenTodoList_ButtonClick(object sender, EventArgs e) {
            if (todoList.Modified) {
                switch (MessageBox.Show(rm.GetString("Question_Modified_Open"), rm.GetString("Question"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) {
                    case DialogResult.Yes:
                        if (SaveTodoList()) {
                            OpenTodoList();
                        }
                        break;
                    case DialogResult.No:
                        OpenTodoList();
                        break;
                }
            }
            else {
                OpenTodoList();
            }
        }

        /// <summary>
        /// Rebuilds the recent-files menu each time it opens, so entries whose files no longer
        /// exist are left out. Each item keeps the full path in Tag for the click handler.
        /// </summary>
        private void toolStripSplitButtonOpenTodoList_DropDownOpening(object sender, EventArgs e) {
            toolStripSplitButtonOpenTodoList.DropDown.Items.Clear();
            if (this.mru.Count > 0) {
                foreach (string name in this.mru) {
                    if (File.Exists(name)) {
                        FileInfo fi = new FileInfo(name);
                        ToolStripMenuItem tsmi = new ToolStripMenuItem();
                        tsmi.Text = fi.Name;
                        tsmi.Tag = name;
                        tsmi.ToolTipText = fi.FullName;
                        tsmi.Click += new EventHandler(toolStripSplitButtonOpenTodoList_Item_Click);
                        toolStripSplitButtonOpenTodoList.DropDown.Items.Add(tsmi);
                    }
                }
            }
            // if there are no recent lists, add a disabled placeholder item
            if (toolStripSplitButtonOpenTodoList.DropDown.Items.Count == 0) {
                ToolStripMenuItem tsmi = new ToolStripMenuItem();
                tsmi.Text = rm.GetString("No_previous_TodoLists");
                tsmi.Enabled = false;
                toolStripSplitButtonOpenTodoList.DropDown.Items.Add(tsmi);
            }
        }

        private void toolStripButtonSave_Click(object sender, EventArgs e) {
            this.SaveTodoList();
        }

        /// <summary>
        /// Adds a sibling of the selected node by passing its parent. With no selection, or with a
        /// top-level node selected, the parent is null and the item goes to the top level.
        /// </summary>
        private void toolStripButtonNewItem_Click(object sender, EventArgs e) {
            NewTodoItem(treeViewTodoItems.SelectedNode != null ? treeViewTodoItems.SelectedNode.Parent : null, false);
        }

        /// <summary>
        /// Adds a child of the selected node; the button is only enabled when a node is selected.
        /// </summary>
        private void toolStripButtonNewSubItem_Click(object sender, EventArgs e) {
            NewTodoItem(treeViewTodoItems.SelectedNode, true);
        }

        private void toolStripButtonEditItem_Click(object sender, EventArgs e) {
            EditTodoItem(treeViewTodoItems.SelectedNode);
        }

        private void toolStripButtonRemoveItem_Click(object sender, EventArgs e) {
            RemoveTodoItem(treeViewTodoItems.SelectedNode);
        }

        /// <summary>
        /// Uses the same condition that enables the search button: there must be at least one node
        /// and non-blank search text.
        /// </summary>
        private void toolStripButtonSearchItems_Click(object sender, EventArgs e) {
            bool haveRoot = treeViewTodoItems.Nodes.Count > 0;
            bool haveRootAndSearchText = haveRoot && toolStripTextBoxSearch.Text.Trim().Length > 0;

            if (haveRootAndSearchText) {
                SearchTodoItems();
            }
        }

        private void toolStripTextBoxSearch_TextChanged(object sender, EventArgs e) {
            UpdateButtons();
        }

        /// <summary>
        /// Cancel, or a Yes whose save fails, returns before anything is opened. No goes on and
        /// drops the unsaved changes.
        /// </summary>
        private void toolStripSplitButtonOpenTodoList_Item_Click(object sender, EventArgs e) {
            if (todoList.Modified) {
                switch (MessageBox.Show(rm.GetString("Question_Modified_Open"), rm.GetString("Question"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        if (!this.SaveTodoList()) {
                            return;
                        }
                        break;
                    case DialogResult.No:
                        break;
                }
            }

            // The path comes from the Tag set in DropDownOpening.
            if (sender is ToolStripMenuItem) {
                string filename = (sender as ToolStripMenuItem).Tag as string;
                OpenTodoList(filename);
            }
        }

        private void toolStripButtonCutItem_Click(object sender, EventArgs e) {
            CutTodoItem(treeViewTodoItems.SelectedNode);
        }

        private void toolStripButtonCopyItem_Click(object sender, EventArgs e) {
            CopyTodoItem(treeViewTodoItems.SelectedNode);
        }

        private void toolStripButtonPasteItem_Click(object sender, EventArgs e) {
            PasteTodoItem(treeViewTodoItems.SelectedNode);
        }

        private void toolStripButtonInfo_Click(object sender, EventArgs e) {
            FormAbout.Instance.ShowDialog();
        }

        /// <summary>
        /// Enter runs the search; SearchTodoItems clears the results if the text is blank.
        /// </summary>
        private void toolStripTextBoxSearch_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyData == Keys.Return) {
                SearchTodoItems();
            }
        }

        /// <summary>
        /// Puts back the selection that MouseUp moved to the clicked node. Setting SelectedNode
        /// raises AfterSelect, which stores LastFocusedId and updates the buttons again.
        /// </summary>
        private void contextMenuStripTodoItems_Closing(object sender, ToolStripDropDownClosingEventArgs e) {
            contextMenuSubjectNode2 = contextMenuSubjectNode;
            contextMenuSubjectNode = null;
            treeViewTodoItems.SelectedNode = contextMenuSavedSelectedNode;
            contextMenuSavedSelectedNode = null;
        }

        /// <summary>
        /// Same sibling rule as the toolbar button, applied to the node the menu was opened on.
        /// </summary>
        private void toolStripMenuItemNewItem_Click(object sender, EventArgs e) {
            NewTodoItem(contextMenuSubjectNode2 != null ? contextMenuSubjectNode2.Parent : null, false);
        }

        private void toolStripMenuItemNewSubItem_Click(object sender, EventArgs e) {
            NewTodoItem(contextMenuSubjectNode2, true);
        }

        private void toolStripMenuItemEditItem_Click(object sender, EventArgs e) {
            EditTodoItem(contextMenuSubjectNode2);
        }

        private void toolStripMenuItemRemoveItem_Click(object sender, EventArgs e) {
            RemoveTodoItem(contextMenuSubjectNode2);
        }

        private void toolStripMenuItemCut_Click(object sender, EventArgs e) {
            CutTodoItem(contextMenuSubjectNode2);
        }

        private void toolStripMenuItemCopy_Click(object sender, EventArgs e) {
            CopyTodoItem(contextMenuSubjectNode2);
        }

        private void toolStripMenuItemPaste_Click(object sender, EventArgs e) {
            PasteTodoItem(contextMenuSubjectNode2);
        }

        private void treeViewTodoItems_AfterSelect(object sender, TreeViewEventArgs e) {
            this.todoList.LastFocusedId = e.Node == null ? null : (long?)((e.Node.Tag as TodoItem).Id);
            UpdateButtons();
        }

        /// <summary>
        /// Insert with no selection adds a top-level item, Ctrl+Insert adds a child and plain
        /// Insert adds a sibling. Delete asks before removing, and F2 starts in-place label editing
        /// that AfterLabelEdit completes.
        /// </summary>
        private void treeViewTodoItems_KeyUp(object sender, KeyEventArgs e) {
            switch (e.KeyCode) {
                case Keys.Insert:
                    if (treeViewTodoItems.SelectedNode == null) {
                        NewTodoItem(null,false);
                        e.Handled = true;
                    }
                    else if (e.Control) {
                        NewTodoItem(treeViewTodoItems.SelectedNode, true);
                        e.Handled = true;
                    } else {
                        NewTodoItem(treeViewTodoItems.SelectedNode.Parent, false);
                        e.Handled = true;
                    }
                    break;
                case Keys.Delete:
                    if (treeViewTodoItems.SelectedNode != null) {
                        RemoveTodoItem(treeViewTodoItems.SelectedNode);
                        e.Handled = true;
                    }
                    break;
                // Ctrl+C, Ctrl+X and Ctrl+V act on the selected node. Unlike Insert and Delete,
                // these cases leave Handled unset.
                case Keys.C:
                    if (e.Control && treeViewTodoItems.SelectedNode != null) {
                        CopyTodoItem(treeViewTodoItems.SelectedNode);
                    }
                    break;
                case Keys.X:
                    if (e.Control && treeViewTodoItems.SelectedNode != null) {
                        CutTodoItem(treeViewTodoItems.SelectedNode);
                    }
                    break;
                case Keys.V:
                    if (e.Control && treeViewTodoItems.SelectedNode != null) {
                        PasteTodoItem(treeViewTodoItems.SelectedNode);
                    }
                    break;
                case Keys.F2:
                    if (treeViewTodoItems.SelectedNode != null) {
                        treeViewTodoItems.SelectedNode.BeginEdit();
                    }
                    break;
            }
        }

        /// <summary>
        /// The hit test returns a null node when the click is on empty space. In that case
        /// UpdateButtons disables Edit, Remove, Cut and Copy in the menu because
        /// contextMenuSubjectNode is null. The selection is moved to the clicked node while the
        /// menu is open and restored by the Closing handler.
        /// </summary>
        private void treeViewTodoItems_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                TreeViewHitTestInfo hti = treeViewTodoItems.HitTest(e.Location);
                contextMenuSubjectNode = hti.Node;
                UpdateButtons();
                contextMenuSavedSelectedNode = treeViewTodoItems.SelectedNode;
                treeViewTodoItems.SelectedNode = contextMenuSubjectNode;
                contextMenuStripTodoItems.Show(treeViewTodoItems, e.Location);
            }
        }

        /// <summary>
        /// Users may not check or uncheck an item that has children, because its status follows
        /// from its children.
        /// </summary>
        private void treeViewTodoItems_BeforeCheck(object sender, TreeViewCancelEventArgs e) {
            if (updateStatiLock > 0) {
                return;
            }
            TodoItem childItem = e.Node.Tag as TodoItem;
            // Changes made in code, such as UpdateParentChain setting Checked on an ancestor,
            // arrive with TreeViewAction.Unknown and pass, so the rule for parents applies only to
            // user actions.
            if (e.Action == TreeViewAction.Unknown) {
                return;
            }
            if (childItem.Items.Count > 0) {
                MessageBox.Show(rm.GetString("Error_CannotChangeStatus"), rm.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        private void treeViewTodoItems_MouseDoubleClick(object sender, MouseEventArgs e) {
            if (treeViewTodoItems.SelectedNode == null) return;
            EditTodoItem(treeViewTodoItems.SelectedNode);
        }

        /// <summary>
        /// Shows the item's long text as the node tooltip; ShowNodeToolTips is enabled on the tree.
        /// </summary>
        private void treeViewTodoItems_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e) {
            if (e.Node == null) {
                e.Node.ToolTipText = string.Empty;
            }
            else {
                TodoItem item = e.Node.Tag as TodoItem;
                e.Node.ToolTipText = item.LongText;
            }
        }

        /// <summary>
        /// Copies the checkbox into the item's status and then recomputes the ancestors, whose
        /// status depends on this item.
        /// </summary>
        private void treeViewTodoItems_AfterCheck(object sender, TreeViewEventArgs e) {
            TodoItem todoItem = e.Node.Tag as TodoItem;
            todoItem.Status = e.Node.Checked ? TodoItemStatus.Done : TodoItemStatus.Open;
            UpdateParentChain(e.Node.Parent);
        }

        /// <summary>
        /// Keeps the expansion state in the item so FillTreeView and paste can restore it.
        /// </summary>
        private void treeViewTodoItems_AfterCollapse(object sender, TreeViewEventArgs e) {
            (e.Node.Tag as TodoItem).Expanded = false;
        }

        private void treeViewTodoItems_AfterExpand(object sender, TreeViewEventArgs e) {
            (e.Node.Tag as TodoItem).Expanded = true;
        }

        /// <summary>
        /// Label is null when the edit was cancelled, and the item text is then left as it was.
        /// </summary>
        private void treeViewTodoItems_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
            TodoItem todoItem = e.Node.Tag as TodoItem;
            if (e.Label != null) {
                todoItem.Text = e.Label;
            }
        }

        /// <summary>
        /// Saves through AutoSave, which does nothing for unmodified or never-saved lists.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e) {
            AutoSave();
        }

        private void todoList_FilenameChanged(object sender, EventArgs e) {
            UpdateCaption();
        }

        /// <summary>
        /// The caption shows the modified marker, and the Save button is enabled only while there
        /// are unsaved changes.
        /// </summary>
        private void todoList_ModifiedChanged(object sender, EventArgs e) {
            UpdateCaption();
            UpdateButtons();
        }

        private void listBoxSearchResults_DoubleClick(object sender, EventArgs e) {
            TreeNode node = FindNodeByItem(listBoxSearchResults.SelectedItem as TodoItem);
            if (node != null) {
                treeViewTodoItems.SelectedNode = node;
                treeViewTodoItems.Focus();
            }
        }

        private void buttonCloseSearchResults_Click(object sender, EventArgs e) {
            listBoxSearchResults.Items.Clear();
            UpdateSideBarControls();
        }

        /// <summary>
        /// A clipboard viewer must pass WM_DRAWCLIPBOARD on to the next window in the chain, and
        /// must pass on WM_CHANGECBCHAIN unless the window leaving is its own next one.
        /// base.WndProc still runs for every message.
        /// </summary>
        protected override void WndProc(ref Message m) {
            switch (m.Msg) {
                case (int)Win32.Msgs.WM_DRAWCLIPBOARD:
                    UpdatePasteButton();
                    Win32.Functions.SendMessage(nextClipboardViewer, m.Msg, m.WParam, m.LParam);
                    break;
                case (int)Win32.Msgs.WM_CHANGECBCHAIN:
                    // The viewer after this one leaves the chain: keep the one after it instead.
                    if (m.WParam == nextClipboardViewer) {
                        nextClipboardViewer = m.LParam;
                    }
                    else {
                        Win32.Functions.SendMessage(nextClipboardViewer, m.Msg, m.WParam, m.LParam);
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// SetClipboardViewer returns the window that was first in the chain before this one, and
        /// that window becomes the one this form forwards to.
        /// </summary>
        private void RegisterClipboardMonitor() {
            if (clipboardMonitorRegistered) return;
            nextClipboardViewer = Win32.Functions.SetClipboardViewer(this.Handle);
            clipboardMonitorRegistered = true;
        }

        /// <summary>
        /// ChangeClipboardChain removes this window and links its next viewer to the window before
        /// it.
        /// </summary>
        private void UnregisterClipboardMonitor() {
            if (!clipboardMonitorRegistered) return;
            Win32.Functions.ChangeClipboardChain(this.Handle, nextClipboardViewer);
            clipboardMonitorRegistered = false;
        }

        /// <summary>
        /// Remembers the selected item by object, rebuilds every node from the model and selects
        /// that item again if it is still in the list. FindNodeByItem returns null when it is not,
        /// and the selection then stays empty.
        /// </summary>
        private void FillTreeView() {
            TodoItem selectedItem = treeViewTodoItems.SelectedNode != null ? treeViewTodoItems.SelectedNode.Tag as TodoItem : null;

            treeViewTodoItems.BeginUpdate();
            try {
                treeViewTodoItems.Nodes.Clear();
                // Mono keeps the selection after Clear; the .NET Framework drops it.
                treeViewTodoItems.SelectedNode = null;
                FillTreeViewRecursive(null, todoList.Items);
            }
            finally {
                treeViewTodoItems.EndUpdate();
                UpdateButtons();
            }

            if (selectedItem != null) {
                TreeNode selectedNode = FindNodeByItem(selectedItem);
                if (selectedNode != null) {
                    treeViewTodoItems.SelectedNode = selectedNode;
                }
            }
        }

        /// <summary>
        /// Depth-first fill. Children are added before Expand is called, so expanding a node shows
        /// its subtree, and the check state comes from Done status.
        /// </summary>
        private void FillTreeViewRecursive(TreeNode parentNode, TodoItems items) {
            foreach (TodoItem item in items) {
                TreeNode node = new TreeNode();
                node.Text = item.Text;
                node.Tag = item;
                node.Checked = item.Status == TodoItemStatus.Done;
                if (parentNode == null) {
                    treeViewTodoItems.Nodes.Add(node);
                }
                else {
                    parentNode.Nodes.Add(node);
                }
                FillTreeViewRecursive(node, item.Items);
                if (item.Expanded) {
                    node.Expand();
                }
            }
        }

        /// <summary>
        /// Save is enabled only while modified, and New Item always. Edit, Remove, Cut and Copy
        /// need a selected node on the toolbar, but in the menu they need the right-clicked node.
        /// Menu New Sub Item uses the selection, which MouseUp has just set to the clicked node.
        /// </summary>
        private void UpdateButtons() {
            bool haveRoot = treeViewTodoItems.Nodes.Count > 0;
            bool haveRootAndSelection = haveRoot && treeViewTodoItems.SelectedNode != null;
            bool haveRootAndContextSelection = haveRoot && contextMenuSubjectNode != null;
            bool haveRootAndSearchText = haveRoot && toolStripTextBoxSearch.Text.Trim().Length > 0;
            toolStripButtonSave.Enabled = todoList.Modified;
            toolStripButtonNewItem.Enabled = true;
            toolStripButtonNewSubItem.Enabled = haveRootAndSelection;
            toolStripButtonEditItem.Enabled = haveRootAndSelection;
            toolStripButtonRemoveItem.Enabled = haveRootAndSelection;
            toolStripButtonCutItem.Enabled = haveRootAndSelection;
            toolStripButtonCopyItem.Enabled = haveRootAndSelection;
            toolStripButtonSearchItems.Enabled = haveRootAndSearchText;
            toolStripMenuItemNewItem.Enabled = true;
            toolStripMenuItemNewSubItem.Enabled = haveRootAndSelection;
            toolStripMenuItemEditItem.Enabled = haveRootAndContextSelection;
            toolStripMenuItemRemoveItem.Enabled = haveRootAndContextSelection;
            toolStripMenuItemCutItem.Enabled = haveRootAndContextSelection;
            toolStripMenuItemCopyItem.Enabled = haveRootAndContextSelection;

            UpdatePasteButton();
        }

        /// <summary>
        /// Paste is enabled whenever the clipboard offers the private format, whatever is selected;
        /// it is called from UpdateButtons and from every WM_DRAWCLIPBOARD message.
        /// </summary>
        private void UpdatePasteButton() {
            bool havePasteData = HaveClipboardTodoItem();
            toolStripButtonPasteItem.Enabled = havePasteData;
            toolStripMenuItemPasteItem.Enabled = havePasteData;
        }

        /// <summary>
        /// The dialog builds the item, and its id is taken from the list only on OK, so a cancelled
        /// dialog uses no id.
        /// </summary>
        private void NewTodoItem(TreeNode parentNode, bool asChild) {
            FormNewItem dialog = new FormNewItem();
            dialog.EditMode = false;
            dialog.ChildMode = asChild;
            dialog.EnableStatusEdit = true;

            if (dialog.ShowDialog() == DialogResult.OK) {
                TodoItem newItem = dialog.TodoItem;
                newItem.Id = todoList.CreateNewId();
                DoAddNewTodoItem(parentNode, newItem);
            }
        }

        /// <summary>
        /// The dialog edits a copy, and the changes are copied back only on OK, so Cancel leaves
        /// the item untouched. Status editing is offered only to items without children. After OK
        /// the node text, check state and ancestors are refreshed.
        /// </summary>
        private void EditTodoItem(TreeNode node) {
            TodoItem item = node.Tag as TodoItem;

            FormNewItem dialog = new FormNewItem();
            dialog.TodoItem.CopyFrom(item);
            dialog.EditMode = true;
            dialog.EnableStatusEdit = item.Items.Count == 0;

            if (dialog.ShowDialog() == DialogResult.OK) {
                TodoItem newItem = dialog.TodoItem;
                item.CopyFrom(newItem);
                node.Text = item.Text;
                node.Checked = item.Status == TodoItemStatus.Done;
                UpdateButtons();
                UpdateParentChain(node.Parent);
            }
        }

        /// <summary>
        /// Picks a group question for top-level items and an item question otherwise, each in a 0,
        /// 1 or N form. For example, if GetNumChildItems returns 3, numChildren is 2 and the _N key
        /// is used.
        /// </summary>
        private void RemoveTodoItem(TreeNode node) {
            TodoItem todoItem = node.Tag as TodoItem;
            int numChildren = todoItem.GetNumChildItems() - 1;
            string questionStringKey = string.Empty;
            if (todoItem.Parent == null) {
                switch (numChildren) {
                    case 0: questionStringKey = "Question_Remove_Group_0"; break;
                    case 1: questionStringKey = "Question_Remove_Group_1"; break;
                    default: questionStringKey = "Question_Remove_Group_N"; break;
                }
            }
            else {
                switch (numChildren) {
                    case 0: questionStringKey = "Question_Remove_Item_0"; break;
                    case 1: questionStringKey = "Question_Remove_Item_1"; break;
                    default: questionStringKey = "Question_Remove_Item_N"; break;
                }
            }

            // The item text fills the first placeholder of the chosen question.
            string question = string.Format(rm.GetString(questionStringKey), todoItem.Text);
            if (MessageBox.Show(question, rm.GetString("Remove_Item"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                return;
            }

            // Runs only after the user answered Yes.
            DoRemoveTodoItem(node);
        }

        /// <summary>
        /// Saves only a modified list that already has a filename; a new, never-saved list waits
        /// for an explicit save.
        /// </summary>
        private void AutoSave() {
            if (todoList.Modified && todoList.Filename != null) {
                todoList.Save(todoList.Filename);
                mru.Add(todoList.Filename);
            }
        }

        /// <summary>
        /// Clears the search because its results refer to items of the old list.
        /// </summary>
        private void NewTodoList() {
            ClearSearch();
            CreateNewTodoList();
            FillTreeView();
            UpdateCaption();
        }

        /// <summary>
        /// Detaches the old list's events so a discarded list can no longer change this form's
        /// caption or buttons.
        /// </summary>
        private void CreateNewTodoList() {
            if (todoList != null) {
                todoList.ModifiedChanged -= new EventHandler(todoList_ModifiedChanged);
                todoList.FilenameChanged -= new EventHandler(todoList_FilenameChanged);
            }
            todoList = new TodoList();
            todoList.ModifiedChanged += new EventHandler(todoList_ModifiedChanged);
            todoList.FilenameChanged += new EventHandler(todoList_FilenameChanged);
        }

        /// <summary>
        /// The dialog opens in the last directory used and records the chosen file's directory for
        /// next time.
        /// </summary>
        private void OpenTodoList() {
            this.openFileDialogTodoList.InitialDirectory = TodoTool.Properties.Settings.Default.LastFileOpenDirectory;
            this.openFileDialogTodoList.FileName = string.Empty;

            switch (openFileDialogTodoList.ShowDialog()) {
                case DialogResult.OK:
                    FileInfo fi = new FileInfo(this.openFileDialogTodoList.FileName);
                    TodoTool.Properties.Settings.Default.LastFileOpenDirectory = fi.DirectoryName;
                    OpenTodoList(this.openFileDialogTodoList.FileName);
                    break;
                case DialogResult.Cancel:
                    break;
            }
        }

        /// <summary>
        /// A fresh list is created before Load, so a failed load leaves an empty list instead of
        /// the old one. In that case the tree is cleared and the path is dropped from the recent
        /// files. DoEvents lets the tree draw before the upgrade note appears.
        /// </summary>
        private void OpenTodoList(string filename) {
            CreateNewTodoList();
            if (todoList.Load(filename)) {
                mru.Add(filename);
                ClearSearch();
                FillTreeView();
                FocusNode(todoList.LastFocusedId);
                UpdateButtons();
                Application.DoEvents();
                if (todoList.SavingWillUpgrade) {
                    MessageBox.Show(rm.GetString("Note_SavingWouldUpgrade"), rm.GetString("Note"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else {
                MessageBox.Show(string.Format(rm.GetString("Error_CannotLoad"), filename), rm.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                todoList.Clear();
                FillTreeView();
                mru.Remove(filename);
            }
        }

        /// <summary>
        /// Returns true only when the list was written. A list without a filename asks for one
        /// first, and cancelling that dialog returns false so the callers stop what they were
        /// doing.
        /// </summary>
        private bool SaveTodoList() {
            if (todoList.Filename == null) {
                this.saveFileDialogTodoList.InitialDirectory = TodoTool.Properties.Settings.Default.LastFileSaveDialog;
                this.saveFileDialogTodoList.FileName = string.Empty;

                switch (saveFileDialogTodoList.ShowDialog()) {
                    case DialogResult.OK:
                        todoList.Save(saveFileDialogTodoList.FileName);
                        mru.Add(saveFileDialogTodoList.FileName);
                        FileInfo fi = new FileInfo(this.saveFileDialogTodoList.FileName);
                        TodoTool.Properties.Settings.Default.LastFileSaveDialog = fi.DirectoryName;
                        return true;
                    case DialogResult.Cancel:
                        return false;
                }
            }
            else {
                todoList.Save(todoList.Filename);
                mru.Add(todoList.Filename);
                return true;
            }
            // Reached only for a dialog result other than OK or Cancel.
            return false;
        }

        /// <summary>
        /// Uses only the file name, plus " *" when modified, and only when the file exists on disk;
        /// otherwise it uses the caption without a file.
        /// </summary>
        private void UpdateCaption() {
            string caption = string.Empty;
            if (todoList != null && todoList.Filename != null && todoList.Filename.Length > 0 && File.Exists(todoList.Filename)) {
                FileInfo fi = new FileInfo(todoList.Filename);
                caption = string.Format(rm.GetString("Caption_TodoTool_WithFile"), fi.Name, todoList.Modified ? " *" : "");
            }
            else {
                caption = rm.GetString("Caption_TodoTool_WithoutFile");
            }
            this.Text = caption;
        }

        /// <summary>
        /// Walks from the given node up to the root. Each item with children gets Done only when
        /// AreAllDone reports all its children done, and Open otherwise. For example, a parent with
        /// one Done child and one Open child becomes Open and is unchecked.
        /// </summary>
        private void UpdateParentChain(TreeNode node) {
            for (; node != null; node = node.Parent) {
                TodoItem todoItem = node.Tag as TodoItem;
                if (todoItem.Items.Count > 0) {
                    bool allChildrenDone = todoItem.Items.AreAllDone(false);
                    todoItem.Status = allChildrenDone ? TodoItemStatus.Done : TodoItemStatus.Open;
                    node.Checked = allChildrenDone;
                }
            }
        }

        /// <summary>
        /// A null id clears the selection; otherwise the node for the item with that id is
        /// selected.
        /// </summary>
        private void FocusNode(long? id) {
            if (id.HasValue) {
                TreeNode node = FindNodeByItem(todoList.FindItemById(id.Value));
                treeViewTodoItems.SelectedNode = node;
            }
            else {
                treeViewTodoItems.SelectedNode = null;
            }
        }

        /// <summary>
        /// Depth-first, pre-order search comparing each node's Tag with the item using ==; it
        /// returns the first match or null.
        /// </summary>
        private TreeNode FindNodeByItem(TodoItem item) {
            return FindNodeByItemRecursive(treeViewTodoItems.Nodes, item);
        }

        private TreeNode FindNodeByItemRecursive(TreeNodeCollection nodes, TodoItem item) {
            foreach (TreeNode node in nodes) {
                if (node.Tag as TodoItem == item) {
                    return node;
                }
                else {
                    TreeNode resultNode = FindNodeByItemRecursive(node.Nodes, item);
                    if (resultNode != null) {
                        return resultNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Case-insensitive match on either Text or LongText, with both sides upper-cased
        /// invariantly. For example, "milk" matches an item titled "Buy Milk". Results are listed
        /// in tree order.
        /// </summary>
        private void SearchTodoItems() {
            if (toolStripTextBoxSearch.Text != null && toolStripTextBoxSearch.Text.Trim().Length > 0) {
                string searchWord = toolStripTextBoxSearch.Text.Trim().ToUpperInvariant();

                this.listBoxSearchResults.BeginUpdate();
                this.listBoxSearchResults.Items.Clear();

                this.SearchTodoItemsRecursive(treeViewTodoItems.Nodes,
                    (item) => {
                        return item.Text.ToUpperInvariant().Contains(searchWord) || item.LongText.ToUpperInvariant().Contains(searchWord);
                    },
                    (item) => {
                        this.listBoxSearchResults.Items.Add(item);
                    }
                );

                this.listBoxSearchResults.EndUpdate();
            }
            else {
                ClearSearch();
            }

            UpdateSideBarControls();
        }

        /// <summary>
        /// Visits every node in pre-order, including those inside collapsed branches, because it
        /// walks the node collections and not what is visible.
        /// </summary>
        private void SearchTodoItemsRecursive(TreeNodeCollection nodes, ItemCompareDelegate matches, ItemFoundDelegate process) {
            foreach (TreeNode node in nodes) {
                TodoItem item = node.Tag as TodoItem;
                if (matches(item)) {
                    process(item);
                }
                SearchTodoItemsRecursive(node.Nodes, matches, process);
            }
        }

        /// <summary>
        /// The search side panel is visible only while the result list has entries.
        /// </summary>
        private void UpdateSideBarControls() {
            bool haveSearchResults = listBoxSearchResults.Items.Count > 0;
            this.splitContainer.Panel2Collapsed = !haveSearchResults;
        }

        /// <summary>
        /// Clearing the text raises TextChanged, which calls UpdateButtons and so disables the
        /// search button.
        /// </summary>
        private void ClearSearch() {
            toolStripTextBoxSearch.Text = string.Empty;
            listBoxSearchResults.Items.Clear();
            UpdateSideBarControls();
        }

        /// <summary>
        /// Inserts the item into both the tree and the model at the same place and selects it. The
        /// ancestors are recomputed because an Open child turns a Done parent back to Open.
        /// </summary>
        private void DoAddNewTodoItem(TreeNode parentNode, TodoItem newItem) {
            TreeNode node = new TreeNode();
            node.Text = newItem.Text;
            node.Tag = newItem;
            node.Checked = newItem.Status == TodoItemStatus.Done;
            if (parentNode != null) {
                parentNode.Nodes.Add(node);
                (parentNode.Tag as TodoItem).Items.Add(newItem);
            }
            else {
                treeViewTodoItems.Nodes.Add(node);
                todoList.Items.Add(newItem);
            }
            treeViewTodoItems.SelectedNode = node;
            UpdateButtons();
            UpdateParentChain(node.Parent);
        }

        /// <summary>
        /// Builds the node for a pasted item and its whole subtree with drawing suspended.
        /// Expansion is restored from each item, and the new node is selected after EndUpdate.
        /// </summary>
        private void DoAddNewTodoItemWithSubtree(TreeNode parentNode, TodoItem newItem) {
            treeViewTodoItems.BeginUpdate();

            TreeNode node = new TreeNode();
            node.Text = newItem.Text;
            node.Tag = newItem;
            node.Checked = newItem.Status == TodoItemStatus.Done;
            if (parentNode != null) {
                parentNode.Nodes.Add(node);
                (parentNode.Tag as TodoItem).Items.Add(newItem);
            }
            else {
                treeViewTodoItems.Nodes.Add(node);
                todoList.Items.Add(newItem);
            }
            // Recomputes the ancestors first, and the recursion below repeats this for each
            // descendant, so every level reflects the pasted statuses.
            UpdateParentChain(node.Parent);
            DoAddNewTodoItemWithSubtreeRecurse(node, newItem.Items);

            if (newItem.Expanded) {
                node.Expand();
            }
            else {
                node.Collapse(true);
            }

            treeViewTodoItems.EndUpdate();
            UpdateButtons();
            treeViewTodoItems.SelectedNode = node;
        }

        /// <summary>
        /// Only builds nodes: the sub-items already belong to their parent item, so none are added
        /// to the model here.
        /// </summary>
        private void DoAddNewTodoItemWithSubtreeRecurse(TreeNode parentNode, TodoItems items) {
            foreach (TodoItem subItem in items) {
                TreeNode node = new TreeNode();
                node.Text = subItem.Text;
                node.Tag = subItem;
                node.Checked = subItem.Status == TodoItemStatus.Done;
                parentNode.Nodes.Add(node);
                UpdateParentChain(node.Parent);
                DoAddNewTodoItemWithSubtreeRecurse(node, subItem.Items);
                if (subItem.Expanded) {
                    node.Expand();
                }
                else {
                    node.Collapse(true);
                }
            }
        }

        /// <summary>
        /// The model entry is removed from its parent item, or from the list at the top level. The
        /// parent node is read before Remove because a removed node has no parent.
        /// </summary>
        private void DoRemoveTodoItem(TreeNode node) {
            TodoItem todoItem = node.Tag as TodoItem;
            if (todoItem.Parent != null) {
                todoItem.Parent.Items.Remove(todoItem);
            }
            else {
                todoList.Items.Remove(todoItem);
            }
            TreeNode parentNode = node.Parent;
            node.Remove();
            UpdateButtons();
            UpdateParentChain(parentNode);
        }

        /// <summary>
        /// Cut copies and then removes without asking for confirmation.
        /// </summary>
        private void CutTodoItem(TreeNode node) {
            CopyTodoItem(node);
            DoRemoveTodoItem(node);
            UpdateButtons();
        }

        /// <summary>
        /// Places a deep copy on the clipboard so later edits to the original do not change the
        /// clipboard contents. Passing true to SetDataObject keeps the data on the clipboard after
        /// the application exits.
        /// </summary>
        private void CopyTodoItem(TreeNode node) {
            DataFormats.Format todoItemFormat = DataFormats.GetFormat(CLIPBOARD_DATAFORMAT_NAME);

            // returns a formatted copy of the items data to keep the copy tool safe from modifications
            TodoItem item = new TodoItem(0, string.Empty);
            item.DeepCopyFrom(node.Tag as TodoItem);

            // !!! CRAZY BUG : DataObject.GetData() returns true from GetDataPresent() but then returns null if
            // the data object on the clipboard contains ONLY private data (.Set(object) Instead of .Set(Type, Object))

            // use the settable data-object and .Set the data using a datatype
            DataObject d = new DataObject();
            d.SetData(todoItemFormat.Name, item);
            Clipboard.SetDataObject(d, true);

            UpdateButtons();
        }

        /// <summary>
        /// The pasted item becomes a child of the given node, or a top-level item when the node is
        /// null. Each missing or unreadable piece of clipboard data ends the paste quietly.
        /// </summary>
        private void PasteTodoItem(TreeNode parentNode) {
            DataFormats.Format todoItemFormat = DataFormats.GetFormat(CLIPBOARD_DATAFORMAT_NAME);
            IDataObject dataobj = Clipboard.GetDataObject();
            if (dataobj == null) return;
            if (!dataobj.GetDataPresent(todoItemFormat.Name)) return;

            object o = dataobj.GetData(todoItemFormat.Name);
            TodoItem item = o as TodoItem;
            if (item == null) return;

            // otherwise we would create duplicate ids in the todoList.
            CreateNewIdsForSubtree(item);

            DoAddNewTodoItemWithSubtree(parentNode, item);
            UpdateButtons();
        }

        /// <summary>
        /// Gives the item and every descendant a fresh id from the list, depth-first.
        /// </summary>
        private void CreateNewIdsForSubtree(TodoItem item) {
            Dictionary<long, long> idRemapping = new Dictionary<long, long>();
            CreateNewIdsForSubtreeRecursive(item, idRemapping);
        }

        private void CreateNewIdsForSubtreeRecursive(TodoItem item, Dictionary<long, long> idRemapping) {
            long newId = todoList.CreateNewId();
            idRemapping[item.Id] = newId;
            item.Id = newId;
            foreach (TodoItem subItem in item.Items) {
                CreateNewIdsForSubtreeRecursive(subItem, idRemapping);
            }
        }

        private bool HaveClipboardTodoItem() {
            DataFormats.Format todoItemFormat = DataFormats.GetFormat(CLIPBOARD_DATAFORMAT_NAME);
            IDataObject dataobj = Clipboard.GetDataObject();
            if (dataobj == null) return false;
            if (!dataobj.GetDataPresent(todoItemFormat.Name)) return false;
            return true;
        }
    }
}
