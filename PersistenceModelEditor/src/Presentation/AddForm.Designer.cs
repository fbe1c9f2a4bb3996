using System;
namespace PersistenceModelEditor.Presentation {
    partial class AddForm {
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
            this.label1 = new System.Windows.Forms.Label();
            this.tvTypes = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Check the types and members to add to the persistence model:";
            // 
            // tvTypes
            // 
            this.tvTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvTypes.CheckBoxes = true;
            this.tvTypes.HideSelection = false;
            this.tvTypes.ImageList = this.imageList1;
            this.tvTypes.Location = new System.Drawing.Point(12, 28);
            this.tvTypes.Name = "tvTypes";
            this.tvTypes.ShowNodeToolTips = true;
            this.tvTypes.Size = new System.Drawing.Size(460, 382);
            this.tvTypes.TabIndex = 1;
            this.tvTypes.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvTypes_BeforeCheck);
            this.tvTypes.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvTypes_AfterCheck);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.Add("Assembly_", global::PersistenceModelEditor.Properties.Resources.Assembly_);
            this.imageList1.Images.Add("Namespace_", global::PersistenceModelEditor.Properties.Resources.Namespace_);
            this.imageList1.Images.Add("Class", global::PersistenceModelEditor.Properties.Resources.Class);
            this.imageList1.Images.Add("ClassWarning", global::PersistenceModelEditor.Properties.Resources.ClassWarning);
            this.imageList1.Images.Add("InternalClass", global::PersistenceModelEditor.Properties.Resources.InternalClass);
            this.imageList1.Images.Add("InternalClassWarning", global::PersistenceModelEditor.Properties.Resources.InternalClassWarning);
            this.imageList1.Images.Add("Structure", global::PersistenceModelEditor.Properties.Resources.Structure);
            this.imageList1.Images.Add("InternalStructure", global::PersistenceModelEditor.Properties.Resources.InternalStructure);
            this.imageList1.Images.Add("PublicField", global::PersistenceModelEditor.Properties.Resources.PublicField);
            this.imageList1.Images.Add("FieldWarning", global::PersistenceModelEditor.Properties.Resources.FieldWarning);
            this.imageList1.Images.Add("PrivateField", global::PersistenceModelEditor.Properties.Resources.PrivateField);
            this.imageList1.Images.Add("PrivateFieldWarning", global::PersistenceModelEditor.Properties.Resources.PrivateFieldWarning);
            this.imageList1.Images.Add("ProtectedField", global::PersistenceModelEditor.Properties.Resources.ProtectedField);
            this.imageList1.Images.Add("ProtectedFieldWarning", global::PersistenceModelEditor.Properties.Resources.ProtectedFieldWarning);
            this.imageList1.Images.Add("InternalField", global::PersistenceModelEditor.Properties.Resources.InternalField);
            this.imageList1.Images.Add("InternalFieldWarning", global::PersistenceModelEditor.Properties.Resources.InternalFieldWarning);
            this.imageList1.Images.Add("Property", global::PersistenceModelEditor.Properties.Resources.Property);
            this.imageList1.Images.Add("PropertyWarning", global::PersistenceModelEditor.Properties.Resources.PropertyWarning);
            this.imageList1.Images.Add("PrivateProperty", global::PersistenceModelEditor.Properties.Resources.PrivateProperty);
            this.imageList1.Images.Add("PrivatePropertyWarning", global::PersistenceModelEditor.Properties.Resources.PrivatePropertyWarning);
            this.imageList1.Images.Add("ProtectedProperty", global::PersistenceModelEditor.Properties.Resources.ProtectedProperty);
            this.imageList1.Images.Add("ProtectedPropertyWarning", global::PersistenceModelEditor.Properties.Resources.ProtectedPropertyWarning);
            this.imageList1.Images.Add("InternalProperty", global::PersistenceModelEditor.Properties.Resources.InternalProperty);
            this.imageList1.Images.Add("InternalPropertyWarning", global::PersistenceModelEditor.Properties.Resources.InternalPropertyWarning);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(316, 420);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(397, 420);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // AddForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(484, 455);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tvTypes);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Types and Members";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.TreeView tvTypes;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
