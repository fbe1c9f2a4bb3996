using System;
namespace PersistenceModelEditor {
    partial class formIDE {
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.modelViewControl1 = new PersistenceModelEditor.Controls.ModelViewControl();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiNew = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiClose = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRecent = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiBack = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiForward = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiModel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddAssembly = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddTypesAndMembers = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReloadAssemblies = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReferencePaths = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTargetPlatforms = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbNew = new System.Windows.Forms.ToolStripButton();
            this.tsbOpen = new System.Windows.Forms.ToolStripButton();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbUndo = new System.Windows.Forms.ToolStripButton();
            this.tsbRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbBack = new System.Windows.Forms.ToolStripButton();
            this.tsbForward = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAddAssembly = new System.Windows.Forms.ToolStripButton();
            this.tsbAddTypesAndMembers = new System.Windows.Forms.ToolStripButton();
            this.tsbReloadAssemblies = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tslSearch = new System.Windows.Forms.ToolStripLabel();
            this.tscbSearch = new System.Windows.Forms.ToolStripComboBox();
            this.tsbSearchPrevious = new System.Windows.Forms.ToolStripButton();
            this.tsbSearchNext = new System.Windows.Forms.ToolStripButton();
            this.tsbClearSearch = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiFile,
            this.tsmiEdit,
            this.tsmiView,
            this.tsmiModel});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(984, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbNew,
            this.tsbOpen,
            this.tsbSave,
            this.toolStripSeparator6,
            this.tsbUndo,
            this.tsbRedo,
            this.toolStripSeparator7,
            this.tsbBack,
            this.tsbForward,
            this.toolStripSeparator8,
            this.tsbAddAssembly,
            this.tsbAddTypesAndMembers,
            this.tsbReloadAssemblies,
            this.toolStripSeparator9,
            this.tslSearch,
            this.tscbSearch,
            this.tsbSearchPrevious,
            this.tsbSearchNext,
            this.tsbClearSearch});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(984, 25);
            this.toolStrip1.TabIndex = 1;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 640);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(984, 22);
            this.statusStrip1.TabIndex = 3;
            // 
            // tsslStatus
            // 
            this.tsslStatus.Name = "tsslStatus";
            this.tsslStatus.Spring = true;
            this.tsslStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // modelViewControl1
            // 
            this.modelViewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelViewControl1.Location = new System.Drawing.Point(0, 49);
            this.modelViewControl1.Name = "modelViewControl1";
            this.modelViewControl1.Size = new System.Drawing.Size(984, 591);
            this.modelViewControl1.TabIndex = 2;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // tsmiFile
            // 
            this.tsmiFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiNew,
            this.tsmiOpen,
            this.tsmiClose,
            this.toolStripSeparator1,
            this.tsmiSave,
            this.tsmiSaveAs,
            this.toolStripSeparator2,
            this.tsmiRecent,
            this.toolStripSeparator3,
            this.tsmiExit});
            this.tsmiFile.Name = "tsmiFile";
            this.tsmiFile.Text = "&File";
            this.tsmiFile.DropDownOpening += new System.EventHandler(this.Menu_DropDownOpening);
            // 
            // tsmiNew
            // 
            this.tsmiNew.Image = global::PersistenceModelEditor.Properties.Resources.NewModel;
            this.tsmiNew.Name = "tsmiNew";
            this.tsmiNew.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N));
            this.tsmiNew.Text = "&New...";
            this.tsmiNew.Click += new System.EventHandler(this.tsmiNew_Click);
            // 
            // tsmiOpen
            // 
            this.tsmiOpen.Image = global::PersistenceModelEditor.Properties.Resources.Open;
            this.tsmiOpen.Name = "tsmiOpen";
            this.tsmiOpen.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O));
            this.tsmiOpen.Text = "&Open...";
            this.tsmiOpen.Click += new System.EventHandler(this.tsmiOpen_Click);
            // 
            // tsmiClose
            // 
            this.tsmiClose.Image = global::PersistenceModelEditor.Properties.Resources.CloseAllDocuments;
            this.tsmiClose.Name = "tsmiClose";
            this.tsmiClose.Text = "&Close";
            this.tsmiClose.Click += new System.EventHandler(this.tsmiClose_Click);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Image = global::PersistenceModelEditor.Properties.Resources.Save;
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
            this.tsmiSave.Text = "&Save";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // tsmiSaveAs
            // 
            this.tsmiSaveAs.Image = global::PersistenceModelEditor.Properties.Resources.SaveAs;
            this.tsmiSaveAs.Name = "tsmiSaveAs";
            this.tsmiSaveAs.Text = "Save &As...";
            this.tsmiSaveAs.Click += new System.EventHandler(this.tsmiSaveAs_Click);
            // 
            // tsmiRecent
            // 
            this.tsmiRecent.Name = "tsmiRecent";
            this.tsmiRecent.Text = "&Recent Models";
            // 
            // tsmiExit
            // 
            this.tsmiExit.Name = "tsmiExit";
            this.tsmiExit.Text = "E&xit";
            this.tsmiExit.Click += new System.EventHandler(this.tsmiExit_Click);
            // 
            // tsmiEdit
            // 
            this.tsmiEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiUndo,
            this.tsmiRedo});
            this.tsmiEdit.Name = "tsmiEdit";
            this.tsmiEdit.Text = "&Edit";
            this.tsmiEdit.DropDownOpening += new System.EventHandler(this.Menu_DropDownOpening);
            // 
            // tsmiUndo
            // 
            this.tsmiUndo.Image = global::PersistenceModelEditor.Properties.Resources.Undo;
            this.tsmiUndo.Name = "tsmiUndo";
            this.tsmiUndo.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
            this.tsmiUndo.Text = "&Undo";
            this.tsmiUndo.Click += new System.EventHandler(this.tsmiUndo_Click);
            // 
            // tsmiRedo
            // 
            this.tsmiRedo.Image = global::PersistenceModelEditor.Properties.Resources.Redo;
            this.tsmiRedo.Name = "tsmiRedo";
            this.tsmiRedo.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
            this.tsmiRedo.Text = "&Redo";
            this.tsmiRedo.Click += new System.EventHandler(this.tsmiRedo_Click);
            // 
            // tsmiView
            // 
            this.tsmiView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiBack,
            this.tsmiForward});
            this.tsmiView.Name = "tsmiView";
            this.tsmiView.Text = "&View";
            this.tsmiView.DropDownOpening += new System.EventHandler(this.Menu_DropDownOpening);
            // 
            // tsmiBack
            // 
            this.tsmiBack.Image = global::PersistenceModelEditor.Properties.Resources.NavigateBack;
            this.tsmiBack.Name = "tsmiBack";
            this.tsmiBack.Text = "&Back";
            this.tsmiBack.Click += new System.EventHandler(this.tsmiBack_Click);
            // 
            // tsmiForward
            // 
            this.tsmiForward.Image = global::PersistenceModelEditor.Properties.Resources.NavigateForward;
            this.tsmiForward.Name = "tsmiForward";
            this.tsmiForward.Text = "&Forward";
            this.tsmiForward.Click += new System.EventHandler(this.tsmiForward_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // tsmiModel
            // 
            this.tsmiModel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddAssembly,
            this.tsmiAddTypesAndMembers,
            this.toolStripSeparator4,
            this.tsmiReloadAssemblies,
            this.toolStripSeparator5,
            this.tsmiReferencePaths,
            this.tsmiTargetPlatforms});
            this.tsmiModel.Name = "tsmiModel";
            this.tsmiModel.Text = "&Model";
            this.tsmiModel.DropDownOpening += new System.EventHandler(this.Menu_DropDownOpening);
            // 
            // tsmiAddAssembly
            // 
            this.tsmiAddAssembly.Image = global::PersistenceModelEditor.Properties.Resources.AddAssembly;
            this.tsmiAddAssembly.Name = "tsmiAddAssembly";
            this.tsmiAddAssembly.Text = "Add &Assembly...";
            this.tsmiAddAssembly.Click += new System.EventHandler(this.tsmiAddAssembly_Click);
            // 
            // tsmiAddTypesAndMembers
            // 
            this.tsmiAddTypesAndMembers.Image = global::PersistenceModelEditor.Properties.Resources.AddTypesAndMembers;
            this.tsmiAddTypesAndMembers.Name = "tsmiAddTypesAndMembers";
            this.tsmiAddTypesAndMembers.Text = "Add &Types and Members...";
            this.tsmiAddTypesAndMembers.Click += new System.EventHandler(this.tsmiAddTypesAndMembers_Click);
            // 
            // tsmiReloadAssemblies
            // 
            this.tsmiReloadAssemblies.Image = global::PersistenceModelEditor.Properties.Resources.RefreshAssemblies;
            this.tsmiReloadAssemblies.Name = "tsmiReloadAssemblies";
            this.tsmiReloadAssemblies.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F5));
            this.tsmiReloadAssemblies.Text = "&Reload Assemblies";
            this.tsmiReloadAssemblies.Click += new System.EventHandler(this.tsmiReloadAssemblies_Click);
            // 
            // tsmiReferencePaths
            // 
            this.tsmiReferencePaths.Image = global::PersistenceModelEditor.Properties.Resources.ReferencePaths;
            this.tsmiReferencePaths.Name = "tsmiReferencePaths";
            this.tsmiReferencePaths.Text = "Reference &Paths...";
            this.tsmiReferencePaths.Click += new System.EventHandler(this.tsmiReferencePaths_Click);
            // 
            // tsmiTargetPlatforms
            // 
            this.tsmiTargetPlatforms.Image = global::PersistenceModelEditor.Properties.Resources.Gear;
            this.tsmiTargetPlatforms.Name = "tsmiTargetPlatforms";
            this.tsmiTargetPlatforms.Text = "Target P&latforms...";
            this.tsmiTargetPlatforms.Click += new System.EventHandler(this.tsmiTargetPlatforms_Click);
            // 
            // tsbNew
            // 
            this.tsbNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbNew.Image = global::PersistenceModelEditor.Properties.Resources.NewModel;
            this.tsbNew.Name = "tsbNew";
            this.tsbNew.Text = "New Model";
            this.tsbNew.Click += new System.EventHandler(this.tsmiNew_Click);
            // 
            // tsbOpen
            // 
            this.tsbOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbOpen.Image = global::PersistenceModelEditor.Properties.Resources.Open;
            this.tsbOpen.Name = "tsbOpen";
            this.tsbOpen.Text = "Open Model";
            this.tsbOpen.Click += new System.EventHandler(this.tsmiOpen_Click);
            // 
            // tsbSave
            // 
            this.tsbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSave.Image = global::PersistenceModelEditor.Properties.Resources.Save;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Text = "Save Model";
            this.tsbSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // 
            // tsbUndo
            // 
            this.tsbUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbUndo.Image = global::PersistenceModelEditor.Properties.Resources.Undo;
            this.tsbUndo.Name = "tsbUndo";
            this.tsbUndo.Text = "Undo";
            this.tsbUndo.Click += new System.EventHandler(this.tsmiUndo_Click);
            // 
            // tsbRedo
            // 
            this.tsbRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRedo.Image = global::PersistenceModelEditor.Properties.Resources.Redo;
            this.tsbRedo.Name = "tsbRedo";
            this.tsbRedo.Text = "Redo";
            this.tsbRedo.Click += new System.EventHandler(this.tsmiRedo_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // tsbBack
            // 
            this.tsbBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbBack.Image = global::PersistenceModelEditor.Properties.Resources.NavigateBack;
            this.tsbBack.Name = "tsbBack";
            this.tsbBack.Text = "Back";
            this.tsbBack.Click += new System.EventHandler(this.tsmiBack_Click);
            // 
            // tsbForward
            // 
            this.tsbForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbForward.Image = global::PersistenceModelEditor.Properties.Resources.NavigateForward;
            this.tsbForward.Name = "tsbForward";
            this.tsbForward.Text = "Forward";
            this.tsbForward.Click += new System.EventHandler(this.tsmiForward_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // tsbAddAssembly
            // 
            this.tsbAddAssembly.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAddAssembly.Image = global::PersistenceModelEditor.Properties.Resources.AddAssembly;
            this.tsbAddAssembly.Name = "tsbAddAssembly";
            this.tsbAddAssembly.Text = "Add Assembly";
            this.tsbAddAssembly.Click += new System.EventHandler(this.tsmiAddAssembly_Click);
            // 
            // tsbAddTypesAndMembers
            // 
            this.tsbAddTypesAndMembers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAddTypesAndMembers.Image = global::PersistenceModelEditor.Properties.Resources.AddTypesAndMembers;
            this.tsbAddTypesAndMembers.Name = "tsbAddTypesAndMembers";
            this.tsbAddTypesAndMembers.Text = "Add Types and Members";
            this.tsbAddTypesAndMembers.Click += new System.EventHandler(this.tsmiAddTypesAndMembers_Click);
            // 
            // tsbReloadAssemblies
            // 
            this.tsbReloadAssemblies.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbReloadAssemblies.Image = global::PersistenceModelEditor.Properties.Resources.RefreshAssemblies;
            this.tsbReloadAssemblies.Name = "tsbReloadAssemblies";
            this.tsbReloadAssemblies.Text = "Reload Assemblies";
            this.tsbReloadAssemblies.Click += new System.EventHandler(this.tsmiReloadAssemblies_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            // 
            // tslSearch
            // 
            this.tslSearch.Image = global::PersistenceModelEditor.Properties.Resources.SearchElement;
            this.tslSearch.Name = "tslSearch";
            this.tslSearch.Text = "Search";
            // 
            // tscbSearch
            // 
            this.tscbSearch.Name = "tscbSearch";
            this.tscbSearch.Size = new System.Drawing.Size(160, 25);
            this.tscbSearch.ToolTipText = "Search (press Enter)";
            this.tscbSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tscbSearch_KeyDown);
            // 
            // tsbSearchPrevious
            // 
            this.tsbSearchPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSearchPrevious.Image = global::PersistenceModelEditor.Properties.Resources.MoveSearchUp;
            this.tsbSearchPrevious.Name = "tsbSearchPrevious";
            this.tsbSearchPrevious.Text = "Previous";
            this.tsbSearchPrevious.Click += new System.EventHandler(this.tsbSearchPrevious_Click);
            // 
            // tsbSearchNext
            // 
            this.tsbSearchNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSearchNext.Image = global::PersistenceModelEditor.Properties.Resources.MoveSearchDown;
            this.tsbSearchNext.Name = "tsbSearchNext";
            this.tsbSearchNext.Text = "Next";
            this.tsbSearchNext.Click += new System.EventHandler(this.tsbSearchNext_Click);
            // 
            // tsbClearSearch
            // 
            this.tsbClearSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClearSearch.Image = global::PersistenceModelEditor.Properties.Resources.ClearSearchControl;
            this.tsbClearSearch.Name = "tsbClearSearch";
            this.tsbClearSearch.Text = "Clear Search";
            this.tsbClearSearch.Click += new System.EventHandler(this.tsbClearSearch_Click);
            // 
            // formIDE
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 662);
            this.Controls.Add(this.modelViewControl1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "formIDE";
            this.Text = "Persistence Model Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formIDE_FormClosing);
            this.Load += new System.EventHandler(this.formIDE_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        internal System.Windows.Forms.MenuStrip menuStrip1;
        internal System.Windows.Forms.ToolStrip toolStrip1;
        internal System.Windows.Forms.StatusStrip statusStrip1;
        internal System.Windows.Forms.ToolStripStatusLabel tsslStatus;
        internal PersistenceModelEditor.Controls.ModelViewControl modelViewControl1;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        internal System.Windows.Forms.ToolStripMenuItem tsmiFile;
        internal System.Windows.Forms.ToolStripMenuItem tsmiNew;
        internal System.Windows.Forms.ToolStripMenuItem tsmiOpen;
        internal System.Windows.Forms.ToolStripMenuItem tsmiClose;
        internal System.Windows.Forms.ToolStripMenuItem tsmiSave;
        internal System.Windows.Forms.ToolStripMenuItem tsmiSaveAs;
        internal System.Windows.Forms.ToolStripMenuItem tsmiRecent;
        internal System.Windows.Forms.ToolStripMenuItem tsmiExit;
        internal System.Windows.Forms.ToolStripMenuItem tsmiEdit;
        internal System.Windows.Forms.ToolStripMenuItem tsmiUndo;
        internal System.Windows.Forms.ToolStripMenuItem tsmiRedo;
        internal System.Windows.Forms.ToolStripMenuItem tsmiView;
        internal System.Windows.Forms.ToolStripMenuItem tsmiBack;
        internal System.Windows.Forms.ToolStripMenuItem tsmiForward;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        internal System.Windows.Forms.ToolStripMenuItem tsmiModel;
        internal System.Windows.Forms.ToolStripMenuItem tsmiAddAssembly;
        internal System.Windows.Forms.ToolStripMenuItem tsmiAddTypesAndMembers;
        internal System.Windows.Forms.ToolStripMenuItem tsmiReloadAssemblies;
        internal System.Windows.Forms.ToolStripMenuItem tsmiReferencePaths;
        internal System.Windows.Forms.ToolStripMenuItem tsmiTargetPlatforms;
        internal System.Windows.Forms.ToolStripButton tsbNew;
        internal System.Windows.Forms.ToolStripButton tsbOpen;
        internal System.Windows.Forms.ToolStripButton tsbSave;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        internal System.Windows.Forms.ToolStripButton tsbUndo;
        internal System.Windows.Forms.ToolStripButton tsbRedo;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        internal System.Windows.Forms.ToolStripButton tsbBack;
        internal System.Windows.Forms.ToolStripButton tsbForward;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        internal System.Windows.Forms.ToolStripButton tsbAddAssembly;
        internal System.Windows.Forms.ToolStripButton tsbAddTypesAndMembers;
        internal System.Windows.Forms.ToolStripButton tsbReloadAssemblies;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        internal System.Windows.Forms.ToolStripLabel tslSearch;
        internal System.Windows.Forms.ToolStripComboBox tscbSearch;
        internal System.Windows.Forms.ToolStripButton tsbSearchPrevious;
        internal System.Windows.Forms.ToolStripButton tsbSearchNext;
        internal System.Windows.Forms.ToolStripButton tsbClearSearch;
    }
}
