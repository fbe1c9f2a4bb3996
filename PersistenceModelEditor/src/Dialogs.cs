/*
 * Wraps the editor's message boxes and file dialogs, all captioned with the one shared title, and
 * tidies separators in tool strips and menus. The file dialogs return the chosen path, or an empty
 * string when the user cancels, so callers test for empty text rather than null. The assembly
 * picker refuses mscorlib.dll and any assembly the model already holds. It also turns paths under
 * the model's folder into relative ones. HideDummySeparators keeps its working list in one static
 * field that it clears at the start of each call.
 */
using System;
using System.Collections.Generic;

using System.IO;

using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;

namespace PersistenceModelEditor
{
    internal static class Dialogs
    {

        /// <summary>
        /// Button2 makes No the default, so pressing Enter does not confirm the delete.
        /// </summary>
        internal static DialogResult ConfirmDelete(string message)
        {
            return MessageBox.Show(message , dialogTitle , MessageBoxButtons.YesNo , MessageBoxIcon.Exclamation , MessageBoxDefaultButton.Button2);
        }

        /// <summary>
        /// An item is kept if it is an available non-separator, or a separator that follows a kept
        /// non-separator. Example: [Sep, A, Sep, Sep, B unavailable, Sep] keeps A and the first
        /// Sep. The last Sep is skipped because current is still that Sep, since unavailable items
        /// never update current. The trailing Sep is then dropped, leaving [A].
        /// </summary>
        public static void HideDummySeparators(ToolStripItemCollection items)
        {
            if (items.Count == 0)
                return;

            keptItems.Clear();
            ToolStripItem current = null;
            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripSeparator)
                {
                    if (current != null && !(current is ToolStripSeparator))
                    {
                        keptItems.Add(item);
                        current = item;
                    }
                }
                else if (item.Available)
                {
                    keptItems.Add(item);
                    current = item;
                }
            }

            // If nothing is kept, the method returns before touching visibility, so every item,
            // separators included, keeps its current state.
            if (keptItems.Count == 0) return;

            if (keptItems[keptItems.Count - 1] is ToolStripSeparator)
                keptItems.RemoveAt(keptItems.Count - 1);

            // Everything is hidden first, then only the kept items are shown again, so this order
            // must stay as it is.
            foreach (ToolStripItem item in items)
                item.Available = false;

            foreach (ToolStripItem item in keptItems)
                item.Available = true;
        }

        internal static string ModelFileFilter
        {
            // The extension is passed twice because the description and the pattern each need it.
            get { return String.Format("Karvonite Persistence Model (*.{0})|*.{1}|Any File (*.*)|*.*" , Model.DefaultExtension , Model.DefaultExtension); }
        }

        internal static string OpenComponentFileDialog(Model model , string title)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.AutoUpgradeEnabled = true;
            dlg.DefaultExt = "dll";
            dlg.Filter = "Assembly Files (*.exe;*.dll)|*.exe;*.dll";
            dlg.Title = title;
            // Setting e.Cancel keeps the dialog open so the user can pick again. Both checks run
            // on each attempt, so both messages can appear for one file.
            dlg.FileOk +=
            delegate(object sender , System.ComponentModel.CancelEventArgs e)
            {
                string fileName = (sender as OpenFileDialog).FileName;
                if (String.Compare(Path.GetFileName(fileName) , "mscorlib.dll" , true) == 0)
                {
                    ShowMessage("Types in the mscorlib.dll assembly are not allowed." , MessageBoxIcon.Asterisk);
                    e.Cancel = true;
                }
                // A null model skips the duplicate check. The lookup gets the full path, before it
                // is made relative.
                if (model != null && model.FindAssembly(fileName) != null)
                {
                    ShowMessage("An assembly with this name already exists." , MessageBoxIcon.Asterisk);
                    e.Cancel = true;
                }
            };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The case-insensitive prefix match makes the path relative to formIDE.Model.Path.
                // The folder is matched with one separator after it, so "C:\M" and
                // "C:\M\Lib\A.dll" give "Lib\A.dll", and "C:\MLib\A.dll" stays whole.
                string folder = formIDE.Model.Path.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (dlg.FileName.ToUpper().StartsWith(folder.ToUpper()))
                    return dlg.FileName.Substring(folder.Length);
                else
                    return dlg.FileName;
            }
            else return string.Empty;
        }

        internal static string OpenModelFileDialog()
        {
            return OpenModelFileDialog(null);
        }

        internal static string OpenModelFileDialog(string title)
        {
            // A null title falls back to the default caption, which is how the parameterless
            // overload gets its title.
            if (title == null)
                title = "Open Persistence Model";

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = Model.DefaultExtension;
            dlg.Filter = ModelFileFilter;
            dlg.FilterIndex = 1;
            dlg.Title = title;

            if (dlg.ShowDialog() == DialogResult.OK)
                return dlg.FileName;
            else
                return "";
        }

        /// <summary>
        /// Displays a dialog requesting a confirmation to do a specified action.
        /// </summary>
        /// <param name="message">The message prompting for the confirmation.</param>
        /// <returns>
        /// The <see cref="DialogResult"/> enumeration that indicates if the confirmation has
        /// been given.
        /// </returns>
        internal static DialogResult RequestConfirmation(string message)
        {
            return RequestConfirmation(message , false);
        }

        internal static DialogResult RequestConfirmation(string message , bool cancelButton)
        {
            // With cancelButton set, the box also offers Cancel, so callers must handle
            // DialogResult.Cancel as well as Yes and No.
            return MessageBox.Show(message , dialogTitle , cancelButton ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo , MessageBoxIcon.Question);
        }

        internal static bool RemoveFromRecentList(string fileName)
        {
            // Only a Yes answer removes the entry. The result is true exactly when the entry was
            // removed.
            if (RequestConfirmation(String.Format("The file '{0}' cannot be opened. Do you want to remove the reference to it from the Recent list?" , fileName)) == DialogResult.Yes)
            {
                IDE.RecentModels.Remove(fileName);
                return true;
            }
            return false;
        }

        internal static string SaveModelFileDialog(string fileName)
        {
            // A name without an extension, such as "Orders", becomes "Orders." followed by the
            // model extension before it is offered as the default name.
            if (Path.GetExtension(fileName) == string.Empty)
                fileName = Path.ChangeExtension(fileName , Model.DefaultExtension);

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = Model.DefaultExtension;
            dlg.FileName = fileName;
            dlg.Filter = ModelFileFilter;
            dlg.FilterIndex = 1;
            dlg.Title = "Save Persistence Model As";

            if (dlg.ShowDialog() == DialogResult.OK)
                return dlg.FileName;
            else
                return "";
        }

        internal static void ShowMessage(string message , MessageBoxIcon messageBoxIcon)
        {
            MessageBox.Show(message , dialogTitle , MessageBoxButtons.OK , messageBoxIcon);
        }
        #region Private fields and constants

        private const string dialogTitle = "Persistence Model Editor";
        /// <summary>
        /// Reused by every call to HideDummySeparators to avoid allocating a new list each time.
        /// </summary>
        private static readonly List<ToolStripItem> keptItems = new List<ToolStripItem>();
        #endregion
    }
}
