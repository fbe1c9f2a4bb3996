/*
 * Edits a model's ordered reference-path list in a list box and writes it back only when OK is
 * pressed. The Model setter must run before the dialog is used: it fills the list, and the Add
 * buttons read model.Path and model.DefaultPlatformId. Cancel leaves the model untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;

namespace PersistenceModelEditor.Presentation
{
  /// <summary>
  /// Edits the ordered list of folders searched for referenced assemblies.
  /// </summary>
  internal partial class ReferencePathsForm : Form
  {
    private Model model;

    public ReferencePathsForm()
    {
      InitializeComponent();
    }

    internal Model Model
    {
      get { return model; }
      set
      {
        model = value;
        lbPaths.Items.Clear();
        // Reloads from scratch, so any edits not yet committed are dropped.
        foreach (string path in model.ReferencePaths)
          lbPaths.Items.Add(path);
        UpdateButtons();
      }
    }

    private void AddPath(string path)
    {
      // A duplicate is not added again, but the existing entry is still selected.
      if (!lbPaths.Items.Contains(path))
        lbPaths.Items.Add(path);
      lbPaths.SelectedItem = path;
    }

    /// <summary>
    /// Relies on UpdateButtons disabling Up at index 0 and Down at the last index. For example,
    /// index 2 with offset -1 is reinserted and reselected at 1.
    /// </summary>
    private void MoveSelected(int offset)
    {
      int index = lbPaths.SelectedIndex;
      object item = lbPaths.SelectedItem;
      lbPaths.Items.RemoveAt(index);
      lbPaths.Items.Insert(index + offset, item);
      lbPaths.SelectedIndex = index + offset;
    }

    private void UpdateButtons()
    {
      int index = lbPaths.SelectedIndex;
      // With 3 items and index 2, Remove and Up are enabled and Down is disabled, since 2 < 2 is
      // false.
      btnRemove.Enabled = index >= 0;
      btnUp.Enabled = index > 0;
      btnDown.Enabled = index >= 0 && index < lbPaths.Items.Count - 1;
    }

    private void btnAdd_Click(object sender, EventArgs e)
    {
      using (FolderBrowserDialog dlg = new FolderBrowserDialog())
      {
        dlg.Description = "Select a folder to search for referenced assemblies.";
        dlg.SelectedPath = model.Path;
        if (dlg.ShowDialog() == DialogResult.OK)
          AddPath(dlg.SelectedPath);
      }
    }

    private void btnDefaults_Click(object sender, EventArgs e)
    {
      foreach (string path in ReferencePathProvider.GetPaths(model.DefaultPlatformId))
        AddPath(path);
    }

    private void btnDown_Click(object sender, EventArgs e)
    {
      MoveSelected(1);
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      List<string> list = lbPaths.Items.Cast<string>().ToList();
      // UpdateReferencePaths compares the list by reference, so an unchanged list is not handed
      // on: it would add an undo step and reload for nothing.
      if (!list.SequenceEqual(model.ReferencePaths))
        model.UpdateReferencePaths(list);
      // Setting DialogResult closes the modal dialog.
      DialogResult = DialogResult.OK;
    }

    private void btnRemove_Click(object sender, EventArgs e)
    {
      int index = lbPaths.SelectedIndex;
      lbPaths.Items.RemoveAt(index);
      // Selects the item that moved into the gap, or the new last item. Removing index 2 of 3
      // selects index 1.
      if (lbPaths.Items.Count > 0)
        lbPaths.SelectedIndex = Math.Min(index, lbPaths.Items.Count - 1);
      UpdateButtons();
    }

    private void btnUp_Click(object sender, EventArgs e)
    {
      MoveSelected(-1);
    }

    private void lbPaths_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateButtons();
    }
  }
}
