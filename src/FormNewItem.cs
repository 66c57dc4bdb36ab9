using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace TodoTool
{
    public class FormNewItem : Form
    {
        /// <summary>
        /// Starts with a fresh item so the constructor has something to subscribe to. The dialog
        /// then works for new items without the caller supplying one.
        /// </summary>
        private TodoItem todoItem = new TodoItem(0, string.Empty);

        #region Designer fields

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxNewItemData;
        private System.Windows.Forms.TextBox textBoxText;
        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.Label labelLongText;
        private System.Windows.Forms.TextBox textBoxLongText;
        private System.Windows.Forms.CheckBox checkBoxState;
        private System.Windows.Forms.Label labelChildStatus;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.PictureBox pictureBoxCaption;
        private System.Windows.Forms.Label labelCaption;

        #endregion

        #region Static fields

        private static System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof(TodoTool.Resources.FormNewItem));

        #endregion

        #region Private fields

        /// <summary>
        /// Only UpdateCaptionAndChildStatus reads these flags. Set them through EditMode and
        /// ChildMode so the header is redrawn.
        /// </summary>
        private bool editMode = false;
        private bool childMode = false;

        #endregion

        #region Construction and Destruction

        public FormNewItem()
        {
            InitializeComponent();

            this.todoItem.TextChanged += new EventHandler(this.todoItem_TextChanged);
            this.todoItem.LongTextChanged += new EventHandler(this.todoItem_LongTextChanged);
            this.todoItem.StatusChanged += new EventHandler(this.todoItem_StatusChanged);

            // Both calls touch designer controls, so they must follow InitializeComponent. With
            // both flags false, the header starts in the new-sibling state.
            UpdateButtons();
            UpdateCaptionAndChildStatus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNewItem));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxNewItemData = new System.Windows.Forms.GroupBox();
            this.checkBoxState = new System.Windows.Forms.CheckBox();
            this.textBoxLongText = new System.Windows.Forms.TextBox();
            this.labelLongText = new System.Windows.Forms.Label();
            this.textBoxText = new System.Windows.Forms.TextBox();
            this.labelText = new System.Windows.Forms.Label();
            this.labelChildStatus = new System.Windows.Forms.Label();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.pictureBoxCaption = new System.Windows.Forms.PictureBox();
            this.labelCaption = new System.Windows.Forms.Label();
            this.groupBoxNewItemData.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCaption)).BeginInit();
            this.SuspendLayout();

            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.groupBoxNewItemData, "groupBoxNewItemData");
            this.groupBoxNewItemData.Controls.Add(this.checkBoxState);
            this.groupBoxNewItemData.Controls.Add(this.textBoxLongText);
            this.groupBoxNewItemData.Controls.Add(this.labelLongText);
            this.groupBoxNewItemData.Controls.Add(this.textBoxText);
            this.groupBoxNewItemData.Controls.Add(this.labelText);
            this.groupBoxNewItemData.Name = "groupBoxNewItemData";
            this.groupBoxNewItemData.TabStop = false;

            resources.ApplyResources(this.checkBoxState, "checkBoxState");
            this.checkBoxState.Name = "checkBoxState";
            this.checkBoxState.UseVisualStyleBackColor = true;
            this.checkBoxState.CheckedChanged += new System.EventHandler(this.checkBoxState_CheckedChanged);

            this.textBoxLongText.AcceptsReturn = true;
            this.textBoxLongText.AcceptsTab = true;
            resources.ApplyResources(this.textBoxLongText, "textBoxLongText");
            this.textBoxLongText.Name = "textBoxLongText";
            this.textBoxLongText.TextChanged += new System.EventHandler(this.textBoxLongText_TextChanged);

            resources.ApplyResources(this.labelLongText, "labelLongText");
            this.labelLongText.Name = "labelLongText";

            resources.ApplyResources(this.textBoxText, "textBoxText");
            this.textBoxText.Name = "textBoxText";
            this.textBoxText.TextChanged += new System.EventHandler(this.textBoxText_TextChanged);

            resources.ApplyResources(this.labelText, "labelText");
            this.labelText.Name = "labelText";

            resources.ApplyResources(this.labelChildStatus, "labelChildStatus");
            this.labelChildStatus.Name = "labelChildStatus";

            this.panelHeader.BackColor = System.Drawing.Color.White;
            this.panelHeader.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelHeader.Controls.Add(this.pictureBoxCaption);
            this.panelHeader.Controls.Add(this.labelCaption);
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.Name = "panelHeader";

            resources.ApplyResources(this.pictureBoxCaption, "pictureBoxCaption");
            this.pictureBoxCaption.Name = "pictureBoxCaption";
            this.pictureBoxCaption.TabStop = false;

            resources.ApplyResources(this.labelCaption, "labelCaption");
            this.labelCaption.Name = "labelCaption";

            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.labelChildStatus);
            this.Controls.Add(this.groupBoxNewItemData);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormNewItem";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormNewItem_FormClosed);
            this.groupBoxNewItemData.ResumeLayout(false);
            this.groupBoxNewItemData.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCaption)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Events

        private void textBoxText_TextChanged(object sender, EventArgs e)
        {
            this.todoItem.Text = this.textBoxText.Text;
            UpdateButtons();
        }

        private void textBoxLongText_TextChanged(object sender, EventArgs e)
        {
            this.todoItem.LongText = this.textBoxLongText.Text;
            UpdateButtons();
        }

        private void checkBoxState_CheckedChanged(object sender, EventArgs e)
        {
            // Checked maps to Done and unchecked maps to Open.
            this.todoItem.Status = this.checkBoxState.Checked ? TodoItemStatus.Done : TodoItemStatus.Open;
            UpdateButtons();
        }

        private void FormNewItem_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Detaches the item handlers so later changes to the item no longer reach the controls
            // of this closed form.
            if (this.todoItem != null)
            {
                this.todoItem.TextChanged -= new EventHandler(this.todoItem_TextChanged);
                this.todoItem.LongTextChanged -= new EventHandler(this.todoItem_LongTextChanged);
                this.todoItem.StatusChanged -= new EventHandler(this.todoItem_StatusChanged);
            }
        }


        #endregion

        #region Private Methods

        private void UpdateButtons()
        {
            // Only the short text decides. For example, typing "x" enables OK and clearing the box
            // disables it again; long text and status never matter.
            this.buttonOk.Enabled = (this.textBoxText.Text.Length > 0);
        }

        private void todoItem_TextChanged(object sender, EventArgs e)
        {
            this.textBoxText.Text = this.todoItem.Text;
        }

        private void todoItem_LongTextChanged(object sender, EventArgs e)
        {
            this.textBoxLongText.Text = this.todoItem.LongText;
        }

        private void todoItem_StatusChanged(object sender, EventArgs e)
        {
            this.checkBoxState.Checked = (this.todoItem.Status == TodoItemStatus.Done);
        }

        /// <summary>
        /// Edit mode wins over child mode: when EditMode is true the child-status line is cleared,
        /// whatever ChildMode is. In new mode, ChildMode true selects the sub-item image and child
        /// message, and false selects the sibling ones.
        /// </summary>
        private void UpdateCaptionAndChildStatus()
        {
            if (this.editMode)
            {
                this.Text = rm.GetString("Caption_Edit");
                this.labelCaption.Text = rm.GetString("Caption_Edit");
                this.labelChildStatus.Text = string.Empty;
                this.pictureBoxCaption.Image = (System.Drawing.Image)rm.GetObject("edit32");
            }
            else
            {
                this.Text = rm.GetString("Caption_New");
                this.labelCaption.Text = rm.GetString("Caption_New");
                if (this.childMode)
                {
                    this.labelChildStatus.Text = rm.GetString("ChildStatus_Child");
                    this.pictureBoxCaption.Image = (System.Drawing.Image)rm.GetObject("new_subitem32");
                }
                else
                {
                    this.labelChildStatus.Text = rm.GetString("ChildStatus_Sibling");
                    this.pictureBoxCaption.Image = (System.Drawing.Image)rm.GetObject("new_item32");
                }
            }
        }

        #endregion

        #region Public Properties

        public bool EditMode
        {
            get { return this.editMode; }
            // Setting the value redraws the header at once, so EditMode and ChildMode can be set
            // in either order.
            set
            {
                this.editMode = value;
                UpdateCaptionAndChildStatus();
            }
        }

        public bool ChildMode
        {
            get { return this.childMode; }
            set
            {
                this.childMode = value;
                UpdateCaptionAndChildStatus();
            }
        }

        /// <summary>
        /// Reads and writes the check box's Enabled property directly; no field stores this value.
        /// </summary>
        public bool EnableStatusEdit
        {
            get { return this.checkBoxState.Enabled; }
            set { this.checkBoxState.Enabled = value; }
        }

        #endregion

        #region Internal Properties

        internal TodoItem TodoItem
        {
            get
            {
                return (this.todoItem);
            }
            set
            {
                // Unsubscribes from the old item before replacing it, so that item's later changes
                // no longer update this form.
                if (this.todoItem != null)
                {
                    this.todoItem.TextChanged -= new EventHandler(this.todoItem_TextChanged);
                    this.todoItem.LongTextChanged -= new EventHandler(this.todoItem_LongTextChanged);
                    this.todoItem.StatusChanged -= new EventHandler(this.todoItem_StatusChanged);
                }

                this.todoItem = value;

                // Subscribing to the new item makes its later changes appear in the controls.
                if (this.todoItem != null)
                {
                    this.todoItem.TextChanged += new EventHandler(this.todoItem_TextChanged);
                    this.todoItem.LongTextChanged += new EventHandler(this.todoItem_LongTextChanged);
                    this.todoItem.StatusChanged += new EventHandler(this.todoItem_StatusChanged);
                }

                // When a control's value changes here, its own change handler writes the value
                // back into the new item and calls UpdateButtons. As a result, the OK button
                // matches the assigned item's text.
                this.textBoxText.Text = this.todoItem.Text;
                this.textBoxLongText.Text = this.todoItem.LongText;
                this.checkBoxState.Checked = (this.todoItem.Status == TodoItemStatus.Done);
            }
        }

        #endregion
    }
}
