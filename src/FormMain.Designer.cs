namespace TodoTool {
    partial class FormMain {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.treeViewTodoItems = new System.Windows.Forms.TreeView();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panelSidebar = new System.Windows.Forms.Panel();
            this.listBoxSearchResults = new System.Windows.Forms.ListBox();
            this.panelSearchResults = new System.Windows.Forms.Panel();
            this.buttonCloseSearchResults = new System.Windows.Forms.Button();
            this.labelSearchResults = new System.Windows.Forms.Label();
            this.labelDebug = new System.Windows.Forms.Label();
            this.toolStripStandard = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNewTodoList = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButtonOpenTodoList = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonNewItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNewSubItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEditItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemoveItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonCutItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCopyItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPasteItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonInfo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripTextBoxSearch = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonSearchItems = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStripTodoItems = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemNewItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNewSubItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEditItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRemoveItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemCutItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPasteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.openFileDialogTodoList = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogTodoList = new System.Windows.Forms.SaveFileDialog();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelSidebar.SuspendLayout();
            this.panelSearchResults.SuspendLayout();
            this.toolStripStandard.SuspendLayout();
            this.contextMenuStripTodoItems.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewTodoItems
            // 
            resources.ApplyResources(this.treeViewTodoItems, "treeViewTodoItems");
            this.treeViewTodoItems.CheckBoxes = true;
            this.treeViewTodoItems.LabelEdit = true;
            this.treeViewTodoItems.Name = "treeViewTodoItems";
            this.treeViewTodoItems.ShowNodeToolTips = true;
            this.treeViewTodoItems.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewTodoItems_AfterCheck);
            this.treeViewTodoItems.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.treeViewTodoItems_MouseDoubleClick);
            this.treeViewTodoItems.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeViewTodoItems_AfterCollapse);
            this.treeViewTodoItems.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewTodoItems_BeforeCheck);
            this.treeViewTodoItems.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.treeViewTodoItems_NodeMouseHover);
            this.treeViewTodoItems.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewTodoItems_AfterLabelEdit);
            this.treeViewTodoItems.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewTodoItems_AfterSelect);
            this.treeViewTodoItems.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewTodoItems_MouseUp);
            this.treeViewTodoItems.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeViewTodoItems_KeyUp);
            this.treeViewTodoItems.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeViewTodoItems_AfterExpand);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.labelDebug);
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripStandard);
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.treeViewTodoItems);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panelSidebar);
            // 
            // panelSidebar
            // 
            this.panelSidebar.Controls.Add(this.listBoxSearchResults);
            this.panelSidebar.Controls.Add(this.panelSearchResults);
            resources.ApplyResources(this.panelSidebar, "panelSidebar");
            this.panelSidebar.Name = "panelSidebar";
            // 
            // listBoxSearchResults
            // 
            resources.ApplyResources(this.listBoxSearchResults, "listBoxSearchResults");
            this.listBoxSearchResults.FormattingEnabled = true;
            this.listBoxSearchResults.Name = "listBoxSearchResults";
            this.listBoxSearchResults.DoubleClick += new System.EventHandler(this.listBoxSearchResults_DoubleClick);
            // 
            // panelSearchResults
            // 
            this.panelSearchResults.Controls.Add(this.buttonCloseSearchResults);
            this.panelSearchResults.Controls.Add(this.labelSearchResults);
            resources.ApplyResources(this.panelSearchResults, "panelSearchResults");
            this.panelSearchResults.Name = "panelSearchResults";
            // 
            // buttonCloseSearchResults
            // 
            resources.ApplyResources(this.buttonCloseSearchResults, "buttonCloseSearchResults");
            this.buttonCloseSearchResults.Name = "buttonCloseSearchResults";
            this.buttonCloseSearchResults.UseVisualStyleBackColor = false;
            this.buttonCloseSearchResults.Click += new System.EventHandler(this.buttonCloseSearchResults_Click);
            // 
            // labelSearchResults
            // 
            resources.ApplyResources(this.labelSearchResults, "labelSearchResults");
            this.labelSearchResults.Name = "labelSearchResults";
            // 
            // labelDebug
            // 
            this.labelDebug.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.labelDebug, "labelDebug");
            this.labelDebug.ForeColor = System.Drawing.Color.White;
            this.labelDebug.Name = "labelDebug";
            // 
            // toolStripStandard
            // 
            resources.ApplyResources(this.toolStripStandard, "toolStripStandard");
            this.toolStripStandard.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStandard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNewTodoList,
            this.toolStripSplitButtonOpenTodoList,
            this.toolStripButtonSave,
            this.toolStripSeparator2,
            this.toolStripButtonNewItem,
            this.toolStripButtonNewSubItem,
            this.toolStripButtonEditItem,
            this.toolStripButtonRemoveItem,
            this.toolStripSeparator1,
            this.toolStripButtonCutItem,
            this.toolStripButtonCopyItem,
            this.toolStripButtonPasteItem,
            this.toolStripSeparator5,
            this.toolStripButtonInfo,
            this.toolStripSeparator3,
            this.toolStripTextBoxSearch,
            this.toolStripButtonSearchItems});
            this.toolStripStandard.Name = "toolStripStandard";
            this.toolStripStandard.Stretch = true;
            // 
            // toolStripButtonNewTodoList
            // 
            this.toolStripButtonNewTodoList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNewTodoList.Image = global::TodoTool.Properties.Resources.file_new;
            resources.ApplyResources(this.toolStripButtonNewTodoList, "toolStripButtonNewTodoList");
            this.toolStripButtonNewTodoList.Name = "toolStripButtonNewTodoList";
            this.toolStripButtonNewTodoList.Click += new System.EventHandler(this.toolStripButtonNewTodoList_Click);
            // 
            // toolStripSplitButtonOpenTodoList
            // 
            this.toolStripSplitButtonOpenTodoList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonOpenTodoList.Image = global::TodoTool.Properties.Resources.open;
            resources.ApplyResources(this.toolStripSplitButtonOpenTodoList, "toolStripSplitButtonOpenTodoList");
            this.toolStripSplitButtonOpenTodoList.Name = "toolStripSplitButtonOpenTodoList";
            this.toolStripSplitButtonOpenTodoList.ButtonClick += new System.EventHandler(this.toolStripSplitButtonOpenTodoList_ButtonClick);
            this.toolStripSplitButtonOpenTodoList.DropDownOpening += new System.EventHandler(this.toolStripSplitButtonOpenTodoList_DropDownOpening);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = global::TodoTool.Properties.Resources.save;
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonNewItem
            // 
            this.toolStripButtonNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNewItem, "toolStripButtonNewItem");
            this.toolStripButtonNewItem.Name = "toolStripButtonNewItem";
            this.toolStripButtonNewItem.Click += new System.EventHandler(this.toolStripButtonNewItem_Click);
            // 
            // toolStripButtonNewSubItem
            // 
            this.toolStripButtonNewSubItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNewSubItem, "toolStripButtonNewSubItem");
            this.toolStripButtonNewSubItem.Name = "toolStripButtonNewSubItem";
            this.toolStripButtonNewSubItem.Click += new System.EventHandler(this.toolStripButtonNewSubItem_Click);
            // 
            // toolStripButtonEditItem
            // 
            this.toolStripButtonEditItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEditItem.Image = global::TodoTool.Properties.Resources.edit;
            resources.ApplyResources(this.toolStripButtonEditItem, "toolStripButtonEditItem");
            this.toolStripButtonEditItem.Name = "toolStripButtonEditItem";
            this.toolStripButtonEditItem.Click += new System.EventHandler(this.toolStripButtonEditItem_Click);
            // 
            // toolStripButtonRemoveItem
            // 
            this.toolStripButtonRemoveItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemoveItem.Image = global::TodoTool.Properties.Resources.del;
            resources.ApplyResources(this.toolStripButtonRemoveItem, "toolStripButtonRemoveItem");
            this.toolStripButtonRemoveItem.Name = "toolStripButtonRemoveItem";
            this.toolStripButtonRemoveItem.Click += new System.EventHandler(this.toolStripButtonRemoveItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonCutItem
            // 
            this.toolStripButtonCutItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCutItem.Image = global::TodoTool.Properties.Resources.cut;
            resources.ApplyResources(this.toolStripButtonCutItem, "toolStripButtonCutItem");
            this.toolStripButtonCutItem.Name = "toolStripButtonCutItem";
            this.toolStripButtonCutItem.Click += new System.EventHandler(this.toolStripButtonCutItem_Click);
            // 
            // toolStripButtonCopyItem
            // 
            this.toolStripButtonCopyItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCopyItem.Image = global::TodoTool.Properties.Resources.copy;
            resources.ApplyResources(this.toolStripButtonCopyItem, "toolStripButtonCopyItem");
            this.toolStripButtonCopyItem.Name = "toolStripButtonCopyItem";
            this.toolStripButtonCopyItem.Click += new System.EventHandler(this.toolStripButtonCopyItem_Click);
            // 
            // toolStripButtonPasteItem
            // 
            this.toolStripButtonPasteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPasteItem.Image = global::TodoTool.Properties.Resources.paste;
            resources.ApplyResources(this.toolStripButtonPasteItem, "toolStripButtonPasteItem");
            this.toolStripButtonPasteItem.Name = "toolStripButtonPasteItem";
            this.toolStripButtonPasteItem.Click += new System.EventHandler(this.toolStripButtonPasteItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripButtonInfo
            // 
            this.toolStripButtonInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonInfo.Image = global::TodoTool.Properties.Resources.info;
            resources.ApplyResources(this.toolStripButtonInfo, "toolStripButtonInfo");
            this.toolStripButtonInfo.Name = "toolStripButtonInfo";
            this.toolStripButtonInfo.Click += new System.EventHandler(this.toolStripButtonInfo_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripTextBoxSearch
            // 
            this.toolStripTextBoxSearch.Name = "toolStripTextBoxSearch";
            resources.ApplyResources(this.toolStripTextBoxSearch, "toolStripTextBoxSearch");
            this.toolStripTextBoxSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBoxSearch_KeyDown);
            this.toolStripTextBoxSearch.TextChanged += new System.EventHandler(this.toolStripTextBoxSearch_TextChanged);
            // 
            // toolStripButtonSearchItems
            // 
            this.toolStripButtonSearchItems.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSearchItems.Image = global::TodoTool.Properties.Resources.search;
            resources.ApplyResources(this.toolStripButtonSearchItems, "toolStripButtonSearchItems");
            this.toolStripButtonSearchItems.Name = "toolStripButtonSearchItems";
            this.toolStripButtonSearchItems.Click += new System.EventHandler(this.toolStripButtonSearchItems_Click);
            // 
            // contextMenuStripTodoItems
            // 
            this.contextMenuStripTodoItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemNewItem,
            this.toolStripMenuItemNewSubItem,
            this.toolStripMenuItemEditItem,
            this.toolStripMenuItemRemoveItem,
            this.toolStripSeparator4,
            this.toolStripMenuItemCutItem,
            this.toolStripMenuItemCopyItem,
            this.toolStripMenuItemPasteItem});
            this.contextMenuStripTodoItems.Name = "contextMenuStripTodoItems";
            resources.ApplyResources(this.contextMenuStripTodoItems, "contextMenuStripTodoItems");
            this.contextMenuStripTodoItems.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStripTodoItems_Closing);
            // 
            // toolStripMenuItemNewItem
            // 
            resources.ApplyResources(this.toolStripMenuItemNewItem, "toolStripMenuItemNewItem");
            this.toolStripMenuItemNewItem.Name = "toolStripMenuItemNewItem";
            this.toolStripMenuItemNewItem.Click += new System.EventHandler(this.toolStripMenuItemNewItem_Click);
            // 
            // toolStripMenuItemNewSubItem
            // 
            resources.ApplyResources(this.toolStripMenuItemNewSubItem, "toolStripMenuItemNewSubItem");
            this.toolStripMenuItemNewSubItem.Name = "toolStripMenuItemNewSubItem";
            this.toolStripMenuItemNewSubItem.Click += new System.EventHandler(this.toolStripMenuItemNewSubItem_Click);
            // 
            // toolStripMenuItemEditItem
            // 
            this.toolStripMenuItemEditItem.Image = global::TodoTool.Properties.Resources.edit;
            this.toolStripMenuItemEditItem.Name = "toolStripMenuItemEditItem";
            resources.ApplyResources(this.toolStripMenuItemEditItem, "toolStripMenuItemEditItem");
            this.toolStripMenuItemEditItem.Click += new System.EventHandler(this.toolStripMenuItemEditItem_Click);
            // 
            // toolStripMenuItemRemoveItem
            // 
            this.toolStripMenuItemRemoveItem.Image = global::TodoTool.Properties.Resources.del;
            this.toolStripMenuItemRemoveItem.Name = "toolStripMenuItemRemoveItem";
            resources.ApplyResources(this.toolStripMenuItemRemoveItem, "toolStripMenuItemRemoveItem");
            this.toolStripMenuItemRemoveItem.Click += new System.EventHandler(this.toolStripMenuItemRemoveItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripMenuItemCutItem
            // 
            this.toolStripMenuItemCutItem.Image = global::TodoTool.Properties.Resources.cut;
            this.toolStripMenuItemCutItem.Name = "toolStripMenuItemCutItem";
            resources.ApplyResources(this.toolStripMenuItemCutItem, "toolStripMenuItemCutItem");
            this.toolStripMenuItemCutItem.Click += new System.EventHandler(this.toolStripMenuItemCut_Click);
            // 
            // toolStripMenuItemCopyItem
            // 
            this.toolStripMenuItemCopyItem.Image = global::TodoTool.Properties.Resources.copy;
            this.toolStripMenuItemCopyItem.Name = "toolStripMenuItemCopyItem";
            resources.ApplyResources(this.toolStripMenuItemCopyItem, "toolStripMenuItemCopyItem");
            this.toolStripMenuItemCopyItem.Click += new System.EventHandler(this.toolStripMenuItemCopy_Click);
            // 
            // toolStripMenuItemPasteItem
            // 
            this.toolStripMenuItemPasteItem.Image = global::TodoTool.Properties.Resources.paste;
            this.toolStripMenuItemPasteItem.Name = "toolStripMenuItemPasteItem";
            resources.ApplyResources(this.toolStripMenuItemPasteItem, "toolStripMenuItemPasteItem");
            this.toolStripMenuItemPasteItem.Click += new System.EventHandler(this.toolStripMenuItemPaste_Click);
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // openFileDialogTodoList
            // 
            this.openFileDialogTodoList.DefaultExt = "todo";
            resources.ApplyResources(this.openFileDialogTodoList, "openFileDialogTodoList");
            this.openFileDialogTodoList.SupportMultiDottedExtensions = true;
            // 
            // saveFileDialogTodoList
            // 
            this.saveFileDialogTodoList.DefaultExt = "todo";
            resources.ApplyResources(this.saveFileDialogTodoList, "saveFileDialogTodoList");
            this.saveFileDialogTodoList.SupportMultiDottedExtensions = true;
            // 
            // FormMain
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.KeyPreview = true;
            this.Name = "FormMain";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FormMain_DragDrop);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.FormMain_DragOver);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FormMain_DragEnter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.panelSidebar.ResumeLayout(false);
            this.panelSearchResults.ResumeLayout(false);
            this.panelSearchResults.PerformLayout();
            this.toolStripStandard.ResumeLayout(false);
            this.toolStripStandard.PerformLayout();
            this.contextMenuStripTodoItems.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView treeViewTodoItems;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStripStandard;
        private System.Windows.Forms.ToolStripButton toolStripButtonNewItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemoveItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonSearchItems;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTodoItems;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewSubItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEditItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemoveItem;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxSearch;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.ToolStripButton toolStripButtonNewTodoList;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonOpenTodoList;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.OpenFileDialog openFileDialogTodoList;
        private System.Windows.Forms.SaveFileDialog saveFileDialogTodoList;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonInfo;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.Panel panelSidebar;
        private System.Windows.Forms.Panel panelSearchResults;
        private System.Windows.Forms.Label labelSearchResults;
        private System.Windows.Forms.ListBox listBoxSearchResults;
        private System.Windows.Forms.Button buttonCloseSearchResults;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonNewSubItem;
        private System.Windows.Forms.Label labelDebug;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCutItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopyItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPasteItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonCutItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonCopyItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonPasteItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    }
}
