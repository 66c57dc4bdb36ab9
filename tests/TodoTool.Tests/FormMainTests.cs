using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static TodoTool.Tests.Driver;

namespace TodoTool.Tests {
    public class FormMainTests {
        /// <summary>
        /// A list in the older 1.0 format, whose items carry no id; opening it brings up a message
        /// about upgrading.
        /// </summary>
        const string Version10File = "<todo xmlns='http://www.todo-files.example/ns/todo/1.0'><item text='Old' status='open'>"
            + "<longtext><![CDATA[]]></longtext><subitems/></item></todo>";

        /// <summary>
        /// Writes a one-item list, with that item focused, to a fresh temp file and returns the
        /// path, which gives a test a saved, unmodified file to open.
        /// </summary>
        static string SavedList(string text) {
            TodoList list = new TodoList();
            TodoItem item = new TodoItem(list.CreateNewId(), text);
            list.Items.Add(item);
            list.LastFocusedId = item.Id;
            string path = TempFile();
            list.Save(path);
            return path;
        }

        static string[] Texts(TreeNodeCollection nodes) {
            return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void StartsOnNewEmptyListWithoutFile() {
            using (FormMain form = Start()) {
                Assert.Empty(Tree(form).Nodes);
                Assert.Null(List(form).Filename);
                Assert.Equal("TodoTool", form.Text);
                Assert.Equal("Search", Get<ToolStripButton>(form, "toolStripButtonSearchItems").Text);
            }
        }

        [Fact]
        public void StartsOnFileFromCommandLine() {
            string path = SavedList("Shop");
            using (FormMain form = Start(path)) {
                Assert.Equal(new[] { "Shop" }, Texts(Tree(form).Nodes));
                Assert.Equal(Path.GetFileName(path) + " - TodoTool", form.Text);
            }
        }

        [Fact]
        public void NewListAsksFirstWhenModified() {
            using (FormMain form = Start(SavedList("Garden"))) {
                Add(form, Tree(form).Nodes[0], "Unsaved");
                // Answers come in prompt order. The first click is cancelled and keeps the
                // modified list. The second is answered No, which drops the changes without saving
                // and leaves a new, unmodified list.
                using (new Dialogs(Dialogs.Button("Cancel"), Dialogs.Button("No"))) {
                    Call(form, "toolStripButtonNewTodoList_Click", null, EventArgs.Empty);
                    Assert.Single(Tree(form).Nodes);
                    Call(form, "toolStripButtonNewTodoList_Click", null, EventArgs.Empty);
                }
                Assert.Empty(Tree(form).Nodes);
                Assert.False(List(form).Modified);
                Assert.Equal("TodoTool", form.Text);

                // The new-item dialog is filled in from inside the answer, while the form's call
                // is still waiting on it.
                using (new Dialogs(dialog => {
                    Get<TextBox>(dialog, "textBoxText").Text = "Fresh item";
                    Click(dialog, "OK");
                })) {
                    Call(form, "toolStripButtonNewItem_Click", null, EventArgs.Empty);
                }
                Assert.Equal(new[] { "Fresh item" }, Texts(Tree(form).Nodes));
                Assert.Equal("Fresh item", List(form).Items.Cast<TodoItem>().Single().Text);
            }
        }

        [Fact]
        public void DroppedVersion10FileOpensWithNoteAndJoinsRecentLists() {
            string path = TempFile(Version10File);
            using (FormMain form = Start()) {
                ToolStripSplitButton open = Get<ToolStripSplitButton>(form, "toolStripSplitButtonOpenTodoList");
                // DropDownOpening rebuilds the recent-lists menu; with the settings cleared by
                // Start, it holds only a single disabled entry.
                Call(form, "toolStripSplitButtonOpenTodoList_DropDownOpening", null, EventArgs.Empty);
                Assert.False(open.DropDownItems.Cast<ToolStripItem>().Single().Enabled);

                // A file drop carries an array of paths; the event's key state and coordinates are
                // all zero here.
                DataObject data = new DataObject(DataFormats.FileDrop, new[] { path });
                using (Dialogs dialogs = new Dialogs(Dialogs.Button("OK"))) {
                    Call(form, "FormMain_DragDrop", null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                    Assert.Contains("upgrade", dialogs.Texts.Single());
                }
                Assert.Equal(new[] { "Old" }, Texts(Tree(form).Nodes));

                Call(form, "toolStripSplitButtonOpenTodoList_DropDownOpening", null, EventArgs.Empty);
                // After the drop the file is the only recent list, shown by its file name alone.
                ToolStripItem recent = open.DropDownItems.Cast<ToolStripItem>().Single();
                Assert.Equal(Path.GetFileName(path), recent.Text);
            }
        }

        /// <summary>
        /// The first case is cut off mid-tag and fails to parse; the second parses, but the loader
        /// rejects its content.
        /// </summary>
        [Theory]
        [InlineData("<todo xmlns='http://www.todo-files.example/ns/todo/1.1'><item", "not well-formed")]
        [InlineData("<todo xmlns='http://www.todo-files.example/ns/todo/1.1'><item text='x'/></todo>", "not a valid to-do list")]
        public void BrokenFileShowsErrorAndLeavesEmptyList(string content, string error) {
            string path = TempFile(content);
            using (FormMain form = Start()) {
                Add(form, null, "Previous");
                // A failed open shows two boxes: the loader's error first, then one that names the
                // file.
                using (Dialogs dialogs = new Dialogs(Dialogs.Button("OK"), Dialogs.Button("OK"))) {
                    Call(form, "OpenTodoList", path);
                    Assert.Contains(error, dialogs.Texts[0]);
                    Assert.Contains(path, dialogs.Texts[1]);
                }
                // The open replaces the list holding "Previous" even though loading failed, so the
                // form is left on an empty, unnamed list.
                Assert.Empty(List(form).Items);
                Assert.Empty(Tree(form).Nodes);
                Assert.Null(List(form).Filename);
            }
        }

        [Fact]
        public void CtrlSSavesAndCaptionShowsModified() {
            string path = SavedList("Shop");
            using (FormMain form = Start(path)) {
                Add(form, null, "Bread");
                // An unsaved change puts " *" after the file name.
                Assert.Equal(Path.GetFileName(path) + " * - TodoTool", form.Text);
                // Ctrl+S is sent through the form's own KeyDown handler, not as a window message.
                Call(form, "FormMain_KeyDown", null, new KeyEventArgs(Keys.Control | Keys.S));
                Assert.Equal(Path.GetFileName(path) + " - TodoTool", form.Text);
                Assert.Contains("Bread", File.ReadAllText(path));
            }
        }

        [Fact]
        public void TimerSavesModifiedListWithFileName() {
            string path = SavedList("Shop");
            using (FormMain form = Start(path)) {
                Add(form, null, "Autosaved");
                // Pumps messages for at most five seconds so the form's timer can tick, and stops
                // as soon as the list is no longer modified.
                for (DateTime end = DateTime.Now.AddSeconds(5); List(form).Modified && DateTime.Now < end; Thread.Sleep(20)) {
                    Application.DoEvents();
                }
                Assert.Contains("Autosaved", File.ReadAllText(path));
            }
        }

        [Fact]
        public void ClosingAsksToSaveChanges() {
            string path = SavedList("Shop");
            using (FormMain form = Start(path)) {
                Add(form, null, "Bread");
                // The first close is cancelled and keeps the form open. The second is answered
                // Yes, so the list is saved before the form closes.
                using (new Dialogs(Dialogs.Button("Cancel"), Dialogs.Button("Yes"))) {
                    form.Close();
                    Assert.True(form.Visible);
                    form.Close();
                }
                Assert.Contains("Bread", File.ReadAllText(path));
            }
        }

        [Fact]
        public void NewItemDialogAddsDoneItemTicked() {
            using (FormMain form = Start()) {
                bool okEnabledWhileEmpty = true;
                using (Dialogs dialogs = new Dialogs(dialog => {
                    // Read when the dialog first appears, before any text is typed; an empty text
                    // must leave OK disabled.
                    okEnabledWhileEmpty = Get<Button>(dialog, "buttonOk").Enabled;
                    Get<TextBox>(dialog, "textBoxText").Text = "Milk";
                    Get<TextBox>(dialog, "textBoxLongText").Text = "2 litres";
                    // Ticking the state box makes the new item Done, which the tree then shows as
                    // a ticked node.
                    Get<CheckBox>(dialog, "checkBoxState").Checked = true;
                    Click(dialog, "OK");
                })) {
                    Call(form, "toolStripButtonNewItem_Click", null, EventArgs.Empty);
                    Assert.Equal("New item", dialogs.Texts.Single());
                }
                Assert.False(okEnabledWhileEmpty);
                TreeNode node = Tree(form).Nodes.Cast<TreeNode>().Single();
                TodoItem item = (TodoItem)node.Tag;
                Assert.Equal(("Milk", "2 litres", TodoItemStatus.Done), (node.Text, item.LongText, item.Status));
                Assert.True(node.Checked);
                Assert.True(List(form).Modified);
            }
        }

        [Fact]
        public void EditDialogAndRenameChangeItem() {
            using (FormMain form = Start()) {
                // No Dialogs is active, so this double-click on an empty tree must return without
                // showing a box, or the test would hang.
                Call(form, "treeViewTodoItems_MouseDoubleClick", null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
                TreeNode shop = Add(form, null, "Shop");
                TreeNode milk = Add(form, shop, "Milk");
                Tree(form).SelectedNode = shop;
                string shownText = null;
                bool statusEditable = true;
                using (new Dialogs(dialog => {
                    shownText = Get<TextBox>(dialog, "textBoxText").Text;
                    // Shop has a sub-item, so its status box is disabled: a group's status follows
                    // its children.
                    statusEditable = Get<CheckBox>(dialog, "checkBoxState").Enabled;
                    Get<TextBox>(dialog, "textBoxText").Text = "Market";
                    Click(dialog, "OK");
                })) {
                    Call(form, "toolStripButtonEditItem_Click", null, EventArgs.Empty);
                }
                Assert.Equal("Shop", shownText);
                Assert.False(statusEditable);
                Assert.Equal("Market", shop.Text);
                Assert.Equal("Market", ((TodoItem)shop.Tag).Text);

                // The args carry the new label "Oat milk", which the handler writes to the item
                // behind the node.
                Call(form, "treeViewTodoItems_AfterLabelEdit", null, new NodeLabelEditEventArgs(milk, "Oat milk"));
                Assert.Equal("Oat milk", ((TodoItem)milk.Tag).Text);
            }
        }

        [Fact]
        public void RemoveAsksWithWordingForGroupOrItem() {
            using (FormMain form = Start()) {
                TreeNode shop = Add(form, null, "Shop");
                TreeNode milk = Add(form, shop, "Milk");
                Add(form, shop, "Bread");
                // No for the group and Yes for the item, so Shop and Bread stay and only Milk is
                // removed.
                using (Dialogs dialogs = new Dialogs(Dialogs.Button("No"), Dialogs.Button("Yes"))) {
                    Call(form, "RemoveTodoItem", shop);
                    Call(form, "RemoveTodoItem", milk);
                    Assert.Equal(new[] { "Remove the group \"Shop\" and all its sub-items?", "Remove the item \"Milk\"?" }, dialogs.Texts);
                }
                Assert.Equal(new[] { "Bread" }, Texts(shop.Nodes));
                Assert.Single(((TodoItem)shop.Tag).Items);
            }
        }

        [Fact]
        public void ParentFollowsTickedChildrenAndRefusesDirectTick() {
            using (FormMain form = Start()) {
                TreeNode shop = Add(form, null, "Shop");
                TreeNode milk = Add(form, shop, "Milk");
                TreeNode bread = Add(form, shop, "Bread");
                // Ticking one of two children leaves the parent unticked. Ticking the second ticks
                // the parent and makes its item Done.
                milk.Checked = true;
                Assert.False(shop.Checked);
                bread.Checked = true;
                Assert.True(shop.Checked);
                Assert.Equal(TodoItemStatus.Done, ((TodoItem)shop.Tag).Status);

                // Stands for the user ticking the group with the mouse; the handler cancels the
                // tick and shows one box.
                TreeViewCancelEventArgs args = new TreeViewCancelEventArgs(shop, false, TreeViewAction.ByMouse);
                using (new Dialogs(Dialogs.Button("OK"))) {
                    Call(form, "treeViewTodoItems_BeforeCheck", null, args);
                }
                Assert.True(args.Cancel);
            }
        }

        [Fact]
        public void PastedSubtreeGetsNewIdsAndStaysTicked() {
            using (FormMain form = Start()) {
                TreeNode shop = Add(form, null, "Shop");
                Add(form, shop, "Milk", TodoItemStatus.Done);
                Call(form, "CopyTodoItem", shop);
                // The cast makes args hold a single null, which means a top-level paste; a bare
                // null would be taken as the whole params array.
                Call(form, "PasteTodoItem", (TreeNode)null);

                TreeNode copy = Tree(form).Nodes[1];
                Assert.Equal(new[] { "Milk" }, Texts(copy.Nodes));
                Assert.True(copy.Checked && copy.Nodes[0].Checked);
                TreeNode[] nodes = { shop, shop.Nodes[0], copy, copy.Nodes[0] };
                // Four distinct ids show that the paste gave the copy and its child ids of their
                // own rather than those of the originals.
                Assert.Equal(4, nodes.Select(n => ((TodoItem)n.Tag).Id).Distinct().Count());

                // Saving clears Modified, so its turning true again after the pasted child is
                // renamed shows the copy is linked into the list's change tracking.
                List(form).Save(TempFile());
                ((TodoItem)copy.Nodes[0].Tag).Text = "Oat milk";
                Assert.True(List(form).Modified);

                // Cutting the copy and pasting it onto Shop moves it there; it keeps the text
                // "Shop" and lands after Milk.
                Call(form, "CutTodoItem", copy);
                Call(form, "PasteTodoItem", shop);
                Assert.Equal(new[] { "Milk", "Shop" }, Texts(shop.Nodes));
                Assert.Equal(new[] { "Shop" }, Texts(Tree(form).Nodes));
            }
        }

        [Fact]
        public void ClipboardViewerChainTurnsOnPasteButtonAndMendsItself() {
            using (FormMain form = Start()) {
                // With an empty clipboard, UpdateButtons turns Paste off.
                Clipboard.Clear();
                Call(form, "UpdateButtons");
                ToolStripButton paste = Get<ToolStripButton>(form, "toolStripButtonPasteItem");
                Assert.False(paste.Enabled);

                DataObject data = new DataObject();
                data.SetData(Get<string>(form, "CLIPBOARD_DATAFORMAT_NAME"), new TodoItem(1, "Milk"));
                Clipboard.SetDataObject(data, true);
                // Filling the clipboard alone does not change the button; the form updates it when
                // handling WM_DRAWCLIPBOARD, which is sent here by hand.
                Assert.False(paste.Enabled);
                Call(form, "WndProc", Message.Create(form.Handle, (int)Win32.Msgs.WM_DRAWCLIPBOARD, IntPtr.Zero, IntPtr.Zero));
                Assert.True(paste.Enabled);

                IntPtr next = Get<IntPtr>(form, "nextClipboardViewer");
                Assert.NotEqual(form.Handle, next);
                // WM_CHANGECBCHAIN names in wParam the viewer that is leaving the chain. When that
                // is the form's next viewer, the form must take lParam, here 4711, as the new next
                // viewer.
                Call(form, "WndProc", Message.Create(form.Handle, (int)Win32.Msgs.WM_CHANGECBCHAIN, next, (IntPtr)4711));
                Assert.Equal((IntPtr)4711, Get<IntPtr>(form, "nextClipboardViewer"));
            }
        }

        [Fact]
        public void SearchFindsTextsAndNotesIgnoringCase() {
            using (FormMain form = Start()) {
                TreeNode shop = Add(form, null, "Shop");
                Add(form, shop, "Buy MILK");
                Add(form, null, "Call Bob");
                ListBox results = Get<ListBox>(form, "listBoxSearchResults");
                SplitContainer split = Get<SplitContainer>(form, "splitContainer");
                ToolStripTextBox search = Get<ToolStripTextBox>(form, "toolStripTextBoxSearch");

                // Search trims the text and ignores case, so " NOTES OF call " finds only the item
                // whose notes read "notes of Call Bob".
                search.Text = " NOTES OF call ";
                Call(form, "toolStripTextBoxSearch_KeyDown", null, new KeyEventArgs(Keys.Return));
                Assert.Equal(new[] { "Call Bob" }, results.Items.Cast<object>().Select(o => o.ToString()));
                search.Text = "milk";
                // Searching again replaces the results. "milk" matches Buy MILK by both text and
                // notes, yet it is listed once.
                Call(form, "toolStripButtonSearchItems_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Buy MILK" }, results.Items.Cast<object>().Select(o => o.ToString()));
                Assert.False(split.Panel2Collapsed);

                results.SelectedIndex = 0;
                // Double-clicking a result selects that item's node in the tree.
                Call(form, "listBoxSearchResults_DoubleClick", null, EventArgs.Empty);
                Assert.Equal("Buy MILK", Tree(form).SelectedNode.Text);
                Call(form, "buttonCloseSearchResults_Click", null, EventArgs.Empty);
                Assert.True(split.Panel2Collapsed);
            }
        }

        [Fact]
        public void HoverShowsNotes() {
            using (FormMain form = Start()) {
                TreeNode node = Add(form, null, "Milk");
                Call(form, "treeViewTodoItems_NodeMouseHover", null, new TreeNodeMouseHoverEventArgs(node));
                Assert.Equal("notes of Milk", node.ToolTipText);
            }
        }

        [Fact]
        public void AboutBoxShowsItsTexts() {
            // FormAbout.Instance is checked without any main form being started.
            FormAbout about = FormAbout.Instance;
            Assert.Equal("About " + Application.ProductName, about.Text);
            Assert.Equal("Version " + Application.ProductVersion, Get<Label>(about, "labelVersion").Text);
            Assert.Equal("Visit the website", Get<LinkLabel>(about, "linkLabelWebsite").Text);
            Assert.False(Get<Label>(about, "labelDebug").Visible);
        }

        [Fact]
        public void WindowAndRecentListsComeBackAfterRestart() {
            string first = SavedList("First"), second = SavedList("Second");
            using (FormMain form = Start(first)) {
                Call(form, "OpenTodoList", second);
                // Changes the size and splitter position, which closing should store.
                form.Size = new Size(500, 400);
                Get<SplitContainer>(form, "splitContainer").SplitterDistance = 300;
                form.Close();
            }
            // Reload drops the in-memory settings and rereads what was saved, so the second form
            // sees only what the close wrote.
            Properties.Settings.Default.Reload();
            Program.Arguments = new string[0];
            // Built directly rather than with Start, which would clear the last and recent lists.
            using (FormMain form = new FormMain()) {
                form.Show();
                Assert.Equal(new Size(500, 400), form.Size);
                Assert.Equal(300, Get<SplitContainer>(form, "splitContainer").SplitterDistance);
                // Recent lists enumerate newest first, and the list loaded last, second, is
                // reopened without a command line.
                Assert.Equal(new[] { second, first }, Get<Mru<string>>(form, "mru"));
                Assert.Equal(second, List(form).Filename);
            }
        }
    }
}
