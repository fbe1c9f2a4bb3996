using System;
namespace PersistenceModelEditor.Controls {
    partial class ErrorListControl {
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
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.lvErrors = new System.Windows.Forms.ListView();
            this.chLevel = new System.Windows.Forms.ColumnHeader();
            this.chNumber = new System.Windows.Forms.ColumnHeader();
            this.chMessage = new System.Windows.Forms.ColumnHeader();
            this.chElement = new System.Windows.Forms.ColumnHeader();
            this.cmsErrors = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSelectOnModelView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowErrorHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.cmsErrors.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvErrors
            // 
            this.lvErrors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvErrors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chLevel,
            this.chNumber,
            this.chMessage,
            this.chElement});
            this.lvErrors.ContextMenuStrip = this.cmsErrors;
            this.lvErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvErrors.FullRowSelect = true;
            this.lvErrors.HideSelection = false;
            this.lvErrors.Location = new System.Drawing.Point(0, 0);
            this.lvErrors.MultiSelect = false;
            this.lvErrors.Name = "lvErrors";
            this.lvErrors.Size = new System.Drawing.Size(673, 125);
            this.lvErrors.SmallImageList = this.imageList1;
            this.lvErrors.TabIndex = 0;
            this.lvErrors.UseCompatibleStateImageBehavior = false;
            this.lvErrors.View = System.Windows.Forms.View.Details;
            this.lvErrors.SelectedIndexChanged += new System.EventHandler(this.lvErrors_SelectedIndexChanged);
            this.lvErrors.DoubleClick += new System.EventHandler(this.lvErrors_DoubleClick);
            // 
            // chLevel
            // 
            this.chLevel.Text = "Level";
            this.chLevel.Width = 90;
            // 
            // chNumber
            // 
            this.chNumber.Text = "Number";
            this.chNumber.Width = 60;
            // 
            // chMessage
            // 
            this.chMessage.Text = "Description";
            this.chMessage.Width = 380;
            // 
            // chElement
            // 
            this.chElement.Text = "Element";
            this.chElement.Width = 140;
            // 
            // cmsErrors
            // 
            this.cmsErrors.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSelectOnModelView,
            this.tsmiShowErrorHelp});
            this.cmsErrors.Name = "cmsErrors";
            this.cmsErrors.Size = new System.Drawing.Size(186, 48);
            // 
            // tsmiSelectOnModelView
            // 
            this.tsmiSelectOnModelView.Image = global::PersistenceModelEditor.Properties.Resources.SelectOnModelView;
            this.tsmiSelectOnModelView.Name = "tsmiSelectOnModelView";
            this.tsmiSelectOnModelView.Size = new System.Drawing.Size(185, 22);
            this.tsmiSelectOnModelView.Text = "&Select on Model View";
            this.tsmiSelectOnModelView.Click += new System.EventHandler(this.tsmiSelectOnModelView_Click);
            // 
            // tsmiShowErrorHelp
            // 
            this.tsmiShowErrorHelp.Image = global::PersistenceModelEditor.Properties.Resources.ErrorHelp;
            this.tsmiShowErrorHelp.Name = "tsmiShowErrorHelp";
            this.tsmiShowErrorHelp.Size = new System.Drawing.Size(185, 22);
            this.tsmiShowErrorHelp.Text = "Show Error &Help";
            this.tsmiShowErrorHelp.Click += new System.EventHandler(this.tsmiShowErrorHelp_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.Images.Add(global::PersistenceModelEditor.Properties.Resources.ModelError);
            this.imageList1.Images.Add(global::PersistenceModelEditor.Properties.Resources.ModelWarning);
            // 
            // ErrorListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvErrors);
            this.Name = "ErrorListControl";
            this.Size = new System.Drawing.Size(673, 125);
            this.cmsErrors.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        private System.Windows.Forms.ListView lvErrors;
        private System.Windows.Forms.ColumnHeader chLevel;
        private System.Windows.Forms.ColumnHeader chNumber;
        private System.Windows.Forms.ColumnHeader chMessage;
        private System.Windows.Forms.ColumnHeader chElement;
        private System.Windows.Forms.ContextMenuStrip cmsErrors;
        private System.Windows.Forms.ToolStripMenuItem tsmiSelectOnModelView;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowErrorHelp;
        private System.Windows.Forms.ImageList imageList1;
    }
}
