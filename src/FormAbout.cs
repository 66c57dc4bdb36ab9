using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace TodoTool
{
    public class FormAbout : Form
    {
        /// <summary>
        /// Supplies the localized format strings "About" and "Version", each filled with one
        /// argument in the constructor.
        /// </summary>
        private static System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof(TodoTool.Resources.FormAbout));
        private const string webSiteUrl = "http://www.todo-author.example/permalink.php?p=todotool";
        /// <summary>
        /// Holds the form returned by Instance. It is created on first access and reused after
        /// that.
        /// </summary>
        private static FormAbout instance;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBoxHeader;
        private System.Windows.Forms.Panel panelLower;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelCopyright;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelProduct;
        private System.Windows.Forms.Label labelCompany;
        private System.Windows.Forms.Label labelDebug;
        private System.Windows.Forms.LinkLabel linkLabelWebsite;

        private FormAbout()
        {
            InitializeComponent();

            // The product name or version is passed as argument 0, so the resource string decides
            // where it appears in the text.
            this.Text = string.Format(FormAbout.rm.GetString("About"), Application.ProductName);
            this.labelVersion.Text = string.Format(FormAbout.rm.GetString("Version"), Application.ProductVersion);
            this.labelCompany.Text = Application.CompanyName;
            this.labelProduct.Text = Application.ProductName;

            Assembly assembly = Assembly.GetEntryAssembly();

            object[] customAttributes = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            foreach (Attribute attribute in customAttributes)
            {
                AssemblyCopyrightAttribute assemblyCopyright = attribute as AssemblyCopyrightAttribute;
                if (assemblyCopyright != null)
                {
                    this.labelCopyright.Text = assemblyCopyright.Copyright;
                    break;
                }
            }

            customAttributes = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
            foreach (Attribute attribute in customAttributes)
            {
                AssemblyDescriptionAttribute assemblyDescription = attribute as AssemblyDescriptionAttribute;
                if (assemblyDescription != null)
                {
                    this.labelDescription.Text = assemblyDescription.Description;
                    break;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAbout));
            this.panelLower = new System.Windows.Forms.Panel();
            this.linkLabelWebsite = new System.Windows.Forms.LinkLabel();
            this.labelDebug = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelCompany = new System.Windows.Forms.Label();
            this.pictureBoxHeader = new System.Windows.Forms.PictureBox();
            this.panelLower.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeader)).BeginInit();
            this.SuspendLayout();

            this.panelLower.AccessibleDescription = null;
            this.panelLower.AccessibleName = null;
            resources.ApplyResources(this.panelLower, "panelLower");
            this.panelLower.BackgroundImage = null;
            this.panelLower.Controls.Add(this.linkLabelWebsite);
            this.panelLower.Controls.Add(this.labelDebug);
            this.panelLower.Controls.Add(this.buttonOK);
            this.panelLower.Controls.Add(this.labelVersion);
            this.panelLower.Controls.Add(this.labelCopyright);
            this.panelLower.Controls.Add(this.labelDescription);
            this.panelLower.Controls.Add(this.labelProduct);
            this.panelLower.Controls.Add(this.labelCompany);
            this.panelLower.Font = null;
            this.panelLower.Name = "panelLower";

            this.linkLabelWebsite.AccessibleDescription = null;
            this.linkLabelWebsite.AccessibleName = null;
            resources.ApplyResources(this.linkLabelWebsite, "linkLabelWebsite");
            this.linkLabelWebsite.Font = null;
            this.linkLabelWebsite.Name = "linkLabelWebsite";
            this.linkLabelWebsite.TabStop = true;
            this.linkLabelWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWebsite_LinkClicked);

            this.labelDebug.AccessibleDescription = null;
            this.labelDebug.AccessibleName = null;
            resources.ApplyResources(this.labelDebug, "labelDebug");
            this.labelDebug.BackColor = System.Drawing.Color.Red;
            this.labelDebug.ForeColor = System.Drawing.Color.White;
            this.labelDebug.Name = "labelDebug";

            this.buttonOK.AccessibleDescription = null;
            this.buttonOK.AccessibleName = null;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackgroundImage = null;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Font = null;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;

            this.labelVersion.AccessibleDescription = null;
            this.labelVersion.AccessibleName = null;
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Font = null;
            this.labelVersion.Name = "labelVersion";

            this.labelCopyright.AccessibleDescription = null;
            this.labelCopyright.AccessibleName = null;
            resources.ApplyResources(this.labelCopyright, "labelCopyright");
            this.labelCopyright.Font = null;
            this.labelCopyright.Name = "labelCopyright";

            this.labelDescription.AccessibleDescription = null;
            this.labelDescription.AccessibleName = null;
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Font = null;
            this.labelDescription.Name = "labelDescription";

            this.labelProduct.AccessibleDescription = null;
            this.labelProduct.AccessibleName = null;
            resources.ApplyResources(this.labelProduct, "labelProduct");
            this.labelProduct.Font = null;
            this.labelProduct.Name = "labelProduct";

            this.labelCompany.AccessibleDescription = null;
            this.labelCompany.AccessibleName = null;
            resources.ApplyResources(this.labelCompany, "labelCompany");
            this.labelCompany.Font = null;
            this.labelCompany.Name = "labelCompany";

            this.pictureBoxHeader.AccessibleDescription = null;
            this.pictureBoxHeader.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxHeader, "pictureBoxHeader");
            this.pictureBoxHeader.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxHeader.BackgroundImage = null;
            this.pictureBoxHeader.Font = null;
            this.pictureBoxHeader.ImageLocation = null;
            this.pictureBoxHeader.Name = "pictureBoxHeader";
            this.pictureBoxHeader.TabStop = false;

            this.AcceptButton = this.buttonOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.panelLower);
            this.Controls.Add(this.pictureBoxHeader);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAbout";
            this.ShowInTaskbar = false;
            this.panelLower.ResumeLayout(false);
            this.panelLower.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeader)).EndInit();
            this.ResumeLayout(false);
        }

        private void linkLabelWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only the left mouse button opens the page; clicks with other buttons do nothing.
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    // If starting the shell handler throws Win32Exception, it is swallowed, so the
                    // dialog stays open and shows no error.
                    System.Diagnostics.Process.Start(FormAbout.webSiteUrl);
                }
                catch (System.ComponentModel.Win32Exception)  // ignore
                {
                }
            }
        }

        /// <summary>
        /// The first read builds the form and fills its labels. Later reads return that same object
        /// without rebuilding it.
        /// </summary>
        public static FormAbout Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FormAbout();
                }

                return (instance);
            }
        }
    }
}
