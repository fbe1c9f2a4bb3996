using System;
namespace PersistenceModelEditor.Controls {
    partial class ModelViewControl {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelViewControl));
            this.cmsModelView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tvModel = new PersistenceModelEditor.Controls.TreeViewEx();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.errorListControl1 = new PersistenceModelEditor.Controls.ErrorListControl();
            this.panelEx1 = new PersistenceModelEditor.Controls.PanelEx();
            this.llReloadAssemblies = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.rbViewDisplayFullSignature = new System.Windows.Forms.RadioButton();
            this.llAddTypesAndMembers = new System.Windows.Forms.LinkLabel();
            this.rbViewDisplayNameAndType = new System.Windows.Forms.RadioButton();
            this.llAddAnAssembly = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.rbViewDisplayName = new System.Windows.Forms.RadioButton();
            this.comboLanguage = new System.Windows.Forms.ComboBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.tsmiAddTypesAndMembers = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAssemblyLocation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPromoteToField = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPromoteToProperty = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowErrorHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGoto = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsModelView.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // cmsModelView
            // 
            this.cmsModelView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddTypesAndMembers,
            this.tsmiAssemblyLocation,
            this.toolStripSeparator2,
            this.tsmiPromoteToField,
            this.tsmiPromoteToProperty,
            this.toolStripSeparator4,
            this.tsmiRename,
            this.tsmiDelete,
            this.toolStripSeparator1,
            this.tsmiShowErrorHelp,
            this.toolStripSeparator3,
            this.tsmiGoto});
            this.cmsModelView.Name = "contextMenuStrip1";
            this.cmsModelView.Size = new System.Drawing.Size(216, 204);
            this.cmsModelView.Opening += new System.ComponentModel.CancelEventHandler(this.cmsModelView_Opening);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(212, 6);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(212, 6);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(212, 6);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(212, 6);
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.panel1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(879, 648);
            this.panel4.TabIndex = 8;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.tvModel);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.errorListControl1);
            this.panel1.Controls.Add(this.panelEx1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(877, 646);
            this.panel1.TabIndex = 7;
            // 
            // tvModel
            // 
            this.tvModel.AllowDrop = true;
            this.tvModel.BackColor = System.Drawing.Color.White;
            this.tvModel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvModel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvModel.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tvModel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvModel.HideSelection = false;
            this.tvModel.ImageIndex = 0;
            this.tvModel.ImageList = this.imageList1;
            this.tvModel.Indent = 19;
            this.tvModel.ItemHeight = 21;
            this.tvModel.Location = new System.Drawing.Point(204, 4);
            this.tvModel.Name = "tvModel";
            this.tvModel.SelectedImageIndex = 0;
            this.tvModel.ShowLines = false;
            this.tvModel.ShowNodeToolTips = true;
            this.tvModel.Size = new System.Drawing.Size(673, 517);
            this.tvModel.TabIndex = 2;
            this.tvModel.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tvModelView_AfterCollapse);
            this.tvModel.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tvModelView_DrawNode);
            this.tvModel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvModelView_MouseUp);
            this.tvModel.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvModelView_DragDrop);
            this.tvModel.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvModelView_AfterSelect);
            this.tvModel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvModelView_MouseMove);
            this.tvModel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvModelView_MouseDown);
            this.tvModel.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvModelView_BeforeSelect);
            this.tvModel.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvModelView_AfterExpand);
            this.tvModel.DragOver += new System.Windows.Forms.DragEventHandler(this.tvModelView_DragOver);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "BrokenImage.png");
            this.imageList1.Images.SetKeyName(1, "Model.png");
            this.imageList1.Images.SetKeyName(2, "SystemAssembly.png");
            this.imageList1.Images.SetKeyName(3, "Assembly_.png");
            this.imageList1.Images.SetKeyName(4, "UnavailableAssembly_.png");
            this.imageList1.Images.SetKeyName(5, "Namespace_.png");
            this.imageList1.Images.SetKeyName(6, "UnavailableNamespace_.png");
            this.imageList1.Images.SetKeyName(7, "Class.png");
            this.imageList1.Images.SetKeyName(8, "InternalClass.png");
            this.imageList1.Images.SetKeyName(9, "UnavailableClass.png");
            this.imageList1.Images.SetKeyName(10, "Structure.png");
            this.imageList1.Images.SetKeyName(11, "Internal Structure.png");
            this.imageList1.Images.SetKeyName(12, "UnavailableStructure.png");
            this.imageList1.Images.SetKeyName(13, "PrivateField.png");
            this.imageList1.Images.SetKeyName(14, "ProtectedField.png");
            this.imageList1.Images.SetKeyName(15, "InternalField.png");
            this.imageList1.Images.SetKeyName(16, "PublicField.png");
            this.imageList1.Images.SetKeyName(17, "UnavailableField.png");
            this.imageList1.Images.SetKeyName(18, "PrivateProperty.png");
            this.imageList1.Images.SetKeyName(19, "ProtectedProperty.png");
            this.imageList1.Images.SetKeyName(20, "InternalProperty.png");
            this.imageList1.Images.SetKeyName(21, "Property.png");
            this.imageList1.Images.SetKeyName(22, "UnavailableProperty.png");
            this.imageList1.Images.SetKeyName(23, "ReferencesFolder.png");
            this.imageList1.Images.SetKeyName(24, "ReferencedAssembly.png");
            this.imageList1.Images.SetKeyName(25, "UnresolvedReferencedAssembly.png");
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(204, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(673, 4);
            this.panel2.TabIndex = 10;
            // 
            // errorListControl1
            // 
            this.errorListControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.errorListControl1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.errorListControl1.Location = new System.Drawing.Point(204, 521);
            this.errorListControl1.Name = "errorListControl1";
            this.errorListControl1.Size = new System.Drawing.Size(673, 125);
            this.errorListControl1.TabIndex = 11;
            // 
            // panelEx1
            // 
            this.panelEx1.BackColor = System.Drawing.Color.FromArgb(41, 57, 85);
            this.panelEx1.Controls.Add(this.pictureBox3);
            this.panelEx1.Controls.Add(this.llReloadAssemblies);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.rbViewDisplayFullSignature);
            this.panelEx1.Controls.Add(this.llAddTypesAndMembers);
            this.panelEx1.Controls.Add(this.rbViewDisplayNameAndType);
            this.panelEx1.Controls.Add(this.llAddAnAssembly);
            this.panelEx1.Controls.Add(this.label2);
            this.panelEx1.Controls.Add(this.rbViewDisplayName);
            this.panelEx1.Controls.Add(this.pictureBox1);
            this.panelEx1.Controls.Add(this.comboLanguage);
            this.panelEx1.Controls.Add(this.pictureBox2);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(204, 646);
            this.panelEx1.TabIndex = 25;
            // 
            // llReloadAssemblies
            // 
            this.llReloadAssemblies.ActiveLinkColor = System.Drawing.Color.White;
            this.llReloadAssemblies.AutoSize = true;
            this.llReloadAssemblies.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llReloadAssemblies.ForeColor = System.Drawing.Color.Black;
            this.llReloadAssemblies.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.llReloadAssemblies.LinkColor = System.Drawing.Color.White;
            this.llReloadAssemblies.Location = new System.Drawing.Point(38, 105);
            this.llReloadAssemblies.Name = "llReloadAssemblies";
            this.llReloadAssemblies.Size = new System.Drawing.Size(103, 15);
            this.llReloadAssemblies.TabIndex = 25;
            this.llReloadAssemblies.TabStop = true;
            this.llReloadAssemblies.Text = "Reload assemblies";
            this.llReloadAssemblies.VisitedLinkColor = System.Drawing.Color.White;
            this.llReloadAssemblies.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llReloadAssemblies_LinkClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(12, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 15);
            this.label1.TabIndex = 7;
            this.label1.Text = "Tasks";
            // 
            // rbViewDisplayFullSignature
            // 
            this.rbViewDisplayFullSignature.AutoSize = true;
            this.rbViewDisplayFullSignature.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbViewDisplayFullSignature.ForeColor = System.Drawing.Color.White;
            this.rbViewDisplayFullSignature.Location = new System.Drawing.Point(15, 280);
            this.rbViewDisplayFullSignature.Name = "rbViewDisplayFullSignature";
            this.rbViewDisplayFullSignature.Size = new System.Drawing.Size(135, 19);
            this.rbViewDisplayFullSignature.TabIndex = 19;
            this.rbViewDisplayFullSignature.Text = "Display full signature";
            this.rbViewDisplayFullSignature.UseVisualStyleBackColor = true;
            this.rbViewDisplayFullSignature.Click += new System.EventHandler(this.rbViewDisplayName_Click);
            // 
            // llAddTypesAndMembers
            // 
            this.llAddTypesAndMembers.ActiveLinkColor = System.Drawing.Color.White;
            this.llAddTypesAndMembers.AutoSize = true;
            this.llAddTypesAndMembers.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llAddTypesAndMembers.ForeColor = System.Drawing.Color.Black;
            this.llAddTypesAndMembers.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.llAddTypesAndMembers.LinkColor = System.Drawing.Color.White;
            this.llAddTypesAndMembers.Location = new System.Drawing.Point(38, 73);
            this.llAddTypesAndMembers.Name = "llAddTypesAndMembers";
            this.llAddTypesAndMembers.Size = new System.Drawing.Size(136, 15);
            this.llAddTypesAndMembers.TabIndex = 23;
            this.llAddTypesAndMembers.TabStop = true;
            this.llAddTypesAndMembers.Text = "Add types and members";
            this.llAddTypesAndMembers.VisitedLinkColor = System.Drawing.Color.White;
            this.llAddTypesAndMembers.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAddTypesAndMembers_LinkClicked);
            // 
            // rbViewDisplayNameAndType
            // 
            this.rbViewDisplayNameAndType.AutoSize = true;
            this.rbViewDisplayNameAndType.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbViewDisplayNameAndType.ForeColor = System.Drawing.Color.White;
            this.rbViewDisplayNameAndType.Location = new System.Drawing.Point(15, 255);
            this.rbViewDisplayNameAndType.Name = "rbViewDisplayNameAndType";
            this.rbViewDisplayNameAndType.Size = new System.Drawing.Size(145, 19);
            this.rbViewDisplayNameAndType.TabIndex = 18;
            this.rbViewDisplayNameAndType.Text = "Display name and type";
            this.rbViewDisplayNameAndType.UseVisualStyleBackColor = true;
            this.rbViewDisplayNameAndType.Click += new System.EventHandler(this.rbViewDisplayName_Click);
            // 
            // llAddAnAssembly
            // 
            this.llAddAnAssembly.ActiveLinkColor = System.Drawing.Color.White;
            this.llAddAnAssembly.AutoSize = true;
            this.llAddAnAssembly.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llAddAnAssembly.ForeColor = System.Drawing.Color.Black;
            this.llAddAnAssembly.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.llAddAnAssembly.LinkColor = System.Drawing.Color.White;
            this.llAddAnAssembly.Location = new System.Drawing.Point(38, 43);
            this.llAddAnAssembly.Name = "llAddAnAssembly";
            this.llAddAnAssembly.Size = new System.Drawing.Size(97, 15);
            this.llAddAnAssembly.TabIndex = 22;
            this.llAddAnAssembly.TabStop = true;
            this.llAddAnAssembly.Text = "Add an assembly";
            this.llAddAnAssembly.VisitedLinkColor = System.Drawing.Color.White;
            this.llAddAnAssembly.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAddAnAssembly_LinkClicked);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(12, 179);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 15);
            this.label2.TabIndex = 20;
            this.label2.Text = "View Options";
            // 
            // rbViewDisplayName
            // 
            this.rbViewDisplayName.AutoSize = true;
            this.rbViewDisplayName.Checked = true;
            this.rbViewDisplayName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbViewDisplayName.ForeColor = System.Drawing.Color.White;
            this.rbViewDisplayName.Location = new System.Drawing.Point(15, 230);
            this.rbViewDisplayName.Name = "rbViewDisplayName";
            this.rbViewDisplayName.Size = new System.Drawing.Size(96, 19);
            this.rbViewDisplayName.TabIndex = 17;
            this.rbViewDisplayName.TabStop = true;
            this.rbViewDisplayName.Text = "Display name";
            this.rbViewDisplayName.UseVisualStyleBackColor = true;
            this.rbViewDisplayName.Click += new System.EventHandler(this.rbViewDisplayName_Click);
            // 
            // comboLanguage
            // 
            this.comboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboLanguage.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboLanguage.FormattingEnabled = true;
            this.comboLanguage.Location = new System.Drawing.Point(15, 199);
            this.comboLanguage.Name = "comboLanguage";
            this.comboLanguage.Size = new System.Drawing.Size(145, 23);
            this.comboLanguage.TabIndex = 21;
            this.comboLanguage.SelectedIndexChanged += new System.EventHandler(this.comboLanguage_SelectedIndexChanged);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::PersistenceModelEditor.Properties.Resources.RefreshAssemblies;
            this.pictureBox3.Location = new System.Drawing.Point(16, 104);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 16);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox3.TabIndex = 26;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::PersistenceModelEditor.Properties.Resources.AddAssembly;
            this.pictureBox1.Location = new System.Drawing.Point(16, 42);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::PersistenceModelEditor.Properties.Resources.AddTypesAndMembers;
            this.pictureBox2.Location = new System.Drawing.Point(16, 72);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 11;
            this.pictureBox2.TabStop = false;
            // 
            // tsmiAddTypesAndMembers
            // 
            this.tsmiAddTypesAndMembers.Image = global::PersistenceModelEditor.Properties.Resources.AddTypesAndMembers;
            this.tsmiAddTypesAndMembers.Name = "tsmiAddTypesAndMembers";
            this.tsmiAddTypesAndMembers.Size = new System.Drawing.Size(215, 22);
            this.tsmiAddTypesAndMembers.Text = "Add Types and Members...";
            this.tsmiAddTypesAndMembers.Click += new System.EventHandler(this.tsmiAddTypesAndMembers_Click);
            // 
            // tsmiAssemblyLocation
            // 
            this.tsmiAssemblyLocation.Image = global::PersistenceModelEditor.Properties.Resources.AssemblyLocation;
            this.tsmiAssemblyLocation.Name = "tsmiAssemblyLocation";
            this.tsmiAssemblyLocation.Size = new System.Drawing.Size(215, 22);
            this.tsmiAssemblyLocation.Text = "Assembly Location...";
            this.tsmiAssemblyLocation.Click += new System.EventHandler(this.tsmiAssemblyLocation_Click);
            // 
            // tsmiPromoteToField
            // 
            this.tsmiPromoteToField.Image = global::PersistenceModelEditor.Properties.Resources.ConverttoField;
            this.tsmiPromoteToField.Name = "tsmiPromoteToField";
            this.tsmiPromoteToField.Size = new System.Drawing.Size(215, 22);
            this.tsmiPromoteToField.Text = "Promote To Field";
            this.tsmiPromoteToField.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tsmiPromoteToField.Click += new System.EventHandler(this.tsmiPromoteToField_Click);
            // 
            // tsmiPromoteToProperty
            // 
            this.tsmiPromoteToProperty.Image = global::PersistenceModelEditor.Properties.Resources.ConvertToProperty;
            this.tsmiPromoteToProperty.Name = "tsmiPromoteToProperty";
            this.tsmiPromoteToProperty.Size = new System.Drawing.Size(215, 22);
            this.tsmiPromoteToProperty.Text = "Promote To Property";
            this.tsmiPromoteToProperty.Click += new System.EventHandler(this.tsmiPromoteToProperty_Click);
            // 
            // tsmiRename
            // 
            this.tsmiRename.Image = global::PersistenceModelEditor.Properties.Resources.Rename;
            this.tsmiRename.Name = "tsmiRename";
            this.tsmiRename.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.tsmiRename.Size = new System.Drawing.Size(215, 22);
            this.tsmiRename.Text = "Rename...";
            this.tsmiRename.Click += new System.EventHandler(this.tsmiRename_Click);
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Image = global::PersistenceModelEditor.Properties.Resources.Delete;
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.tsmiDelete.Size = new System.Drawing.Size(215, 22);
            this.tsmiDelete.Text = "Delete";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            // 
            // tsmiShowErrorHelp
            // 
            this.tsmiShowErrorHelp.Image = global::PersistenceModelEditor.Properties.Resources.ErrorHelp;
            this.tsmiShowErrorHelp.Name = "tsmiShowErrorHelp";
            this.tsmiShowErrorHelp.Size = new System.Drawing.Size(215, 22);
            this.tsmiShowErrorHelp.Text = "Show Error Help";
            this.tsmiShowErrorHelp.Click += new System.EventHandler(this.tsmiShowErrorHelp_Click);
            // 
            // tsmiGoto
            // 
            this.tsmiGoto.Image = global::PersistenceModelEditor.Properties.Resources.RightArrowHS;
            this.tsmiGoto.Name = "tsmiGoto";
            this.tsmiGoto.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control)));
            this.tsmiGoto.Size = new System.Drawing.Size(215, 22);
            this.tsmiGoto.Text = "Go to";
            this.tsmiGoto.Click += new System.EventHandler(this.tsmiGoto_Click);
            // 
            // ModelViewControl
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel4);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ModelViewControl";
            this.Size = new System.Drawing.Size(879, 648);
            this.cmsModelView.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ContextMenuStrip cmsModelView;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmiRename;
        private System.Windows.Forms.ToolStripMenuItem tsmiPromoteToField;
        private System.Windows.Forms.ToolStripMenuItem tsmiPromoteToProperty;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowErrorHelp;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel1;
        private TreeViewEx tvModel;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbViewDisplayFullSignature;
        private System.Windows.Forms.RadioButton rbViewDisplayNameAndType;
        private System.Windows.Forms.RadioButton rbViewDisplayName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboLanguage;
        private ErrorListControl errorListControl1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.LinkLabel llAddAnAssembly;
        private System.Windows.Forms.LinkLabel llAddTypesAndMembers;
        private PanelEx panelEx1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.LinkLabel llReloadAssemblies;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ToolStripMenuItem tsmiAssemblyLocation;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmiGoto;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddTypesAndMembers;
        private System.Windows.Forms.PictureBox pictureBox3;
    }
}
