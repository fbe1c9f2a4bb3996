/*
 * Holds the one open model and passes every menu item, tool button and search-box event to the
 * model view. SetModel is the only place the open model is replaced: it moves the Changed
 * subscription, clears navigation history and search state, and gives the model to the view.
 * UpdateCommands runs again after each action, on Changed and whenever a top menu opens, so
 * enabled states, undo captions and the window title stay current. Selections in the view are
 * added to the back/forward history unless Navigate has set the navigating flag. Search state is a
 * match count plus an index that Next and Previous cycle through.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;
using FENLEVIA.Karvonite.PersistenceBoundaries;
using PersistenceModelEditor.Rendering;

namespace PersistenceModelEditor
{
    /// <summary>
    /// The main window: menus, tool strip and status strip around the model view of the open
    /// model.
    /// </summary>
    public partial class formIDE : Form
    {
        /// <summary>
        /// Used as the whole window title when no model is open, and as the suffix after the file
        /// name when one is.
        /// </summary>
        private const string applicationTitle = "Persistence Model Editor";
        private const string readyText = "Ready";

        /// <summary>
        /// Holds selected element paths for Back and Forward. SetModel clears it, so the history
        /// never spans two models.
        /// </summary>
        private readonly NavigationManager<string> navigation = new NavigationManager<string>();
        /// <summary>
        /// True while Back or Forward selects a node, so that selection is not added to the
        /// history again.
        /// </summary>
        private bool navigating;
        /// <summary>
        /// Number of matches from the last SearchNodes call. Zero disables Next and Previous and
        /// makes their handlers return at once.
        /// </summary>
        private int searchCount;
        /// <summary>
        /// Position within the matches. The modulo steps keep it in the range 0 to searchCount - 1.
        /// </summary>
        private int searchIndex;

        /// <summary>
        /// The model shown in the model view; null while no model is open.
        /// </summary>
        internal static Model Model { get; private set; }

        public formIDE()
        {
            // This must run first, because every later statement uses controls created here.
            InitializeComponent();
            IDE.MainForm = this;
            // Subscribed before IDE.Load runs, so the stored list fills the Recent menu.
            IDE.RecentModels.Modified += delegate(object sender, EventArgs e) { UpdateRecentMenu(); };
            // ToolStripManager.Renderer is static, so this renderer applies to every tool strip in
            // the process, not just this form's.
            ToolStripManager.Renderer = new ToolStripIDERenderer();
            modelViewControl1.SelectedElementChanged += modelViewControl1_SelectedElementChanged;
            tsslStatus.Text = readyText;
            UpdateRecentMenu();
            // Starts with no model, which leaves the title at applicationTitle and disables the
            // model commands.
            SetModel(null);
        }

        #region Wait state
        /// <summary>
        /// Pair this with EndWait after the long action; EndWait turns HourGlass off and puts the
        /// status back to Ready.
        /// </summary>
        internal void BeginWait(string text)
        {
            HourGlass.Enabled = true;
            SetAction(text);
        }

        internal void SetAction(string text)
        {
            tsslStatus.Text = text;
            // The UI thread is busy until the action ends, so the strip is repainted at once.
            statusStrip1.Refresh();
        }

        internal void EndWait()
        {
            HourGlass.Enabled = false;
            SetAction(readyText);
        }
        #endregion

        #region Model
        /// <summary>
        /// Asks to save a modified model. Returns false when the user cancels.
        /// </summary>
        private bool QuerySaveModel()
        {
            if (Model == null || !Model.Modified)
                return true;
            string message = String.Format("Do you want to save the changes to '{0}'?", Model.FileName);
            // Any result other than Yes or No stops the caller's action.
            switch (Dialogs.RequestConfirmation(message, true))
            {
                case DialogResult.Yes:
                    // Saves to the model's current FileName before the caller goes on.
                    Model.Save();
                    return true;
                case DialogResult.No:
                    return true;
                default:
                    return false;
            }
        }

        private void SetModel(Model model)
        {
            // Unhooking the old model keeps its later changes from refreshing this form's
            // commands.
            if (Model != null)
                Model.Changed -= Model_Changed;
            Model = model;
            navigation.Clear();
            searchCount = 0;
            tscbSearch.Text = string.Empty;
            // The view adds its own Changed handler each time it is given a model, so it is given
            // each model object once.
            modelViewControl1.Model = model;
            if (model != null)
                model.Changed += Model_Changed;
            UpdateCommands();
        }

        internal void NewModel(string fileName)
        {
            // Replaces the current model without asking to save, so callers run QuerySaveModel
            // first. The new model targets NETFramework35Id.
            SetModel(Model.CreateModel(fileName, TargetPlatform.NETFramework35Id));
        }

        internal void OpenModel(string fileName)
        {
            // When IDE.Open returns null, the current model stays open.
            Model model = IDE.Open(fileName);
            if (model != null)
                SetModel(model);
        }

        internal void SaveModel()
        {
            // Assumes a model is open; the Save commands are enabled only when one is.
            Model.Save();
            UpdateCommands();
        }

        internal void SaveModelAs(string fileName)
        {
            Model.Save(fileName);
            // Only Save As adds to the recent list, since a plain Save keeps the same file name.
            IDE.RecentModels.Add(fileName);
            UpdateCommands();
        }

        private void Model_Changed(object sender, EventArgs e)
        {
            UpdateCommands();
        }
        #endregion

        #region Commands
        private void UpdateCommands()
        {
            bool hasModel = Model != null;
            if (hasModel)
                Text = String.Format("{0}{1} - {2}", Path.GetFileName(Model.FileName), Model.Modified ? "*" : "", applicationTitle);
            else
                Text = applicationTitle;

            tsmiClose.Enabled = hasModel;
            tsmiSave.Enabled = tsbSave.Enabled = hasModel;
            tsmiSaveAs.Enabled = hasModel;
            tsmiAddAssembly.Enabled = tsbAddAssembly.Enabled = hasModel;
            tsmiAddTypesAndMembers.Enabled = tsbAddTypesAndMembers.Enabled = hasModel;
            tsmiReloadAssemblies.Enabled = tsbReloadAssemblies.Enabled = hasModel;
            tsmiReferencePaths.Enabled = hasModel;
            tsmiTargetPlatforms.Enabled = hasModel;
            tscbSearch.Enabled = hasModel;
            // Next and Previous need a model and at least one match.
            tsbSearchNext.Enabled = tsbSearchPrevious.Enabled = hasModel && searchCount > 0;
            tsbClearSearch.Enabled = hasModel;

            bool canUndo = hasModel && Model.UndoEngine.CanUndo;
            bool canRedo = hasModel && Model.UndoEngine.CanRedo;
            tsmiUndo.Enabled = tsbUndo.Enabled = canUndo;
            tsmiRedo.Enabled = tsbRedo.Enabled = canRedo;
            // When the engine's undo action name is, say, Rename, the caption becomes "&Undo
            // Rename". The tooltip below strips the ampersand to "Undo Rename".
            tsmiUndo.Text = canUndo ? "&Undo " + Model.UndoEngine.UndoActionName : "&Undo";
            tsmiRedo.Text = canRedo ? "&Redo " + Model.UndoEngine.RedoActionName : "&Redo";
            tsbUndo.ToolTipText = tsmiUndo.Text.Replace("&", "");
            tsbRedo.ToolTipText = tsmiRedo.Text.Replace("&", "");

            tsmiBack.Enabled = tsbBack.Enabled = navigation.CanNavigateBackward;
            tsmiForward.Enabled = tsbForward.Enabled = navigation.CanNavigateForward;
        }

        private void UpdateRecentMenu()
        {
            // The submenu is rebuilt from scratch on every change. Each item gets the mnemonic &1,
            // &2 and so on, and its Tag holds the plain path that the click handler reads back.
            tsmiRecent.DropDownItems.Clear();
            string[] fileNames = IDE.RecentModels.GetFileNames();
            for (int i = 0; i < fileNames.Length; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(String.Format("&{0} {1}", i + 1, fileNames[i]));
                item.Tag = fileNames[i];
                item.Click += tsmiRecentFile_Click;
                tsmiRecent.DropDownItems.Add(item);
            }
            // With an empty list, the Recent submenu is disabled rather than shown empty.
            tsmiRecent.Enabled = fileNames.Length > 0;
        }

        private void Menu_DropDownOpening(object sender, EventArgs e)
        {
            // A change made inside an undo scope raises Changed before the scope can be undone,
            // so the commands are brought up to date again here.
            UpdateCommands();
            // The cast assumes this handler is attached only to ToolStripMenuItem menus, as the
            // designer does.
            Dialogs.HideDummySeparators(((ToolStripMenuItem)sender).DropDownItems);
        }

        private void tsmiNew_Click(object sender, EventArgs e)
        {
            if (!QuerySaveModel())
                return;
            // An empty string means the dialog was cancelled. The save query has already run by
            // then, so cancelling here still leaves the old model open.
            string fileName = Dialogs.SaveModelFileDialog("PersistenceModel");
            if (fileName != string.Empty)
                NewModel(fileName);
        }

        private void tsmiOpen_Click(object sender, EventArgs e)
        {
            if (!QuerySaveModel())
                return;
            string fileName = Dialogs.OpenModelFileDialog();
            if (fileName != string.Empty)
                OpenModel(fileName);
        }

        private void tsmiRecentFile_Click(object sender, EventArgs e)
        {
            string fileName = (string)((ToolStripItem)sender).Tag;
            // A file that no longer exists is removed from the recent list. Nothing is opened and
            // no save question is asked.
            if (!File.Exists(fileName))
            {
                Dialogs.RemoveFromRecentList(fileName);
                return;
            }
            if (QuerySaveModel())
                OpenModel(fileName);
        }

        private void tsmiClose_Click(object sender, EventArgs e)
        {
            if (QuerySaveModel())
                SetModel(null);
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            SaveModel();
        }

        private void tsmiSaveAs_Click(object sender, EventArgs e)
        {
            // Proposes the current file name as the default.
            string fileName = Dialogs.SaveModelFileDialog(Model.FileName);
            if (fileName != string.Empty)
                SaveModelAs(fileName);
        }

        private void tsmiExit_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which asks about unsaved changes and can cancel the exit.
            Close();
        }

        private void tsmiUndo_Click(object sender, EventArgs e)
        {
            // Commands are refreshed afterwards so the undo and redo captions and enabled states
            // follow the engine.
            modelViewControl1.DoUndoChangesAction();
            UpdateCommands();
        }

        private void tsmiRedo_Click(object sender, EventArgs e)
        {
            modelViewControl1.DoRedoChangesAction();
            UpdateCommands();
        }

        private void tsmiBack_Click(object sender, EventArgs e)
        {
            if (navigation.CanNavigateBackward)
                Navigate(navigation.NavigateBackward());
        }

        private void tsmiForward_Click(object sender, EventArgs e)
        {
            if (navigation.CanNavigateForward)
                Navigate(navigation.NavigateForward());
        }

        private void Navigate(string path)
        {
            // The try/finally clears the flag even if Select throws, so later user selections are
            // still recorded in the history.
            navigating = true;
            try
            {
                modelViewControl1.Select(path);
            }
            finally
            {
                navigating = false;
            }
            // Refreshes Back and Forward for the new history position.
            UpdateCommands();
        }

        private void modelViewControl1_SelectedElementChanged(object sender, EventArgs e)
        {
            string path = modelViewControl1.SelectedPath;
            // Paths are new strings on each selection, so they are compared by value here.
            if (!navigating && path != null && path != navigation.SelectedItem)
                navigation.Add(path);
            UpdateCommands();
        }

        private void tscbSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Stops Enter from being handled further by the combo box once the search has run.
                e.SuppressKeyPress = true;
                Search(tscbSearch.Text);
            }
        }

        private void Search(string text)
        {
            // Each search restarts the index at 0. The status shows the count only for non-blank
            // text, and blank text resets it to Ready.
            searchCount = modelViewControl1.SearchNodes(text);
            searchIndex = 0;
            if (text.Trim() != string.Empty)
                tsslStatus.Text = String.Format("{0} element(s) found", searchCount);
            else
                tsslStatus.Text = readyText;
            UpdateCommands();
        }

        private void tsbSearchNext_Click(object sender, EventArgs e)
        {
            if (searchCount == 0)
                return;
            // Wraps around the matches; with a count of 3, index 0 becomes 1 and index 2 becomes
            // 0.
            searchIndex = (searchIndex + 1) % searchCount;
            // If the match can no longer be selected, the search is rerun with the current text,
            // which resets the count and index.
            if (!modelViewControl1.SelectSearchedItem(searchIndex))
                Search(tscbSearch.Text);
        }

        private void tsbSearchPrevious_Click(object sender, EventArgs e)
        {
            if (searchCount == 0)
                return;
            // searchCount is added before subtracting so the result is never negative; with a
            // count of 3, index 0 becomes (0 + 3 - 1) % 3 = 2.
            searchIndex = (searchIndex + searchCount - 1) % searchCount;
            if (!modelViewControl1.SelectSearchedItem(searchIndex))
                Search(tscbSearch.Text);
        }

        private void tsbClearSearch_Click(object sender, EventArgs e)
        {
            tscbSearch.Text = string.Empty;
            // Searching for empty text sets the status back to Ready and, through UpdateCommands,
            // disables Next and Previous when the count is zero.
            Search(string.Empty);
        }

        private void tsmiAddAssembly_Click(object sender, EventArgs e)
        {
            // Each model action below is followed by UpdateCommands, so the undo captions and
            // title reflect what the action changed.
            modelViewControl1.DoAddAnAssemblyAction();
            UpdateCommands();
        }

        private void tsmiAddTypesAndMembers_Click(object sender, EventArgs e)
        {
            modelViewControl1.DoAddTypesAndMembersAction();
            UpdateCommands();
        }

        private void tsmiReloadAssemblies_Click(object sender, EventArgs e)
        {
            modelViewControl1.DoReloadAssembliesAction();
            UpdateCommands();
        }

        private void tsmiReferencePaths_Click(object sender, EventArgs e)
        {
            modelViewControl1.DoConfigureReferencePathsAction();
            UpdateCommands();
        }

        private void tsmiTargetPlatforms_Click(object sender, EventArgs e)
        {
            modelViewControl1.DoSelectPlatformsAction();
            UpdateCommands();
        }
        #endregion

        #region Form events
        private void formIDE_Load(object sender, EventArgs e)
        {
            // IDE.Load runs before any command-line model is opened. The first argument is made
            // absolute with GetFullPath against the current directory.
            IDE.Load(this);
            if (IDE.Args != null && IDE.Args.Length > 0)
                OpenModel(Path.GetFullPath(IDE.Args[0]));
        }

        private void formIDE_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the save prompt keeps the form open. IDE.Save runs only when the close
            // goes ahead.
            if (!QuerySaveModel())
            {
                e.Cancel = true;
                return;
            }
            IDE.Save(this);
        }
        #endregion
    }
}
