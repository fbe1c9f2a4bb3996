/*
 * Lets the user set, for each platform the model supports, the file an assembly is loaded from.
 * SetAssembly must run before the form is shown, because it stores the assembly and builds one
 * list row per platform, with the platform kept in the row's Tag. Browse and double-click change
 * only the selected row's path text. OK then writes every row back to the assembly inside a single
 * undo scope.
 */
using System;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace PersistenceModelEditor.Presentation
{
  /// <summary>
  /// One assembly path per supported platform. The default platform's path is the assembly's
  /// Path.
  /// </summary>
  internal partial class AssemblyLocationForm : Form
  {
    private AssemblyElement assembly;

    public AssemblyLocationForm()
    {
      InitializeComponent();
    }

    internal void SetAssembly(AssemblyElement assembly)
    {
      this.assembly = assembly;
      Text = "Assembly Location - " + assembly.DisplayName;
      lvPaths.Items.Clear();
      foreach (TargetPlatform platform in assembly.Model.SupportedPlatforms)
      {
        // The default platform's row shows and edits assembly.Path; every other row uses that
        // platform's own path, or empty text when GetPlatformPath returns null.
        bool isDefault = platform.PlatformId == assembly.Model.DefaultPlatformId;
        ListViewItem item = new ListViewItem(isDefault ? platform.Description + " (default)" : platform.Description);
        item.SubItems.Add(isDefault ? assembly.Path : assembly.GetPlatformPath(platform.PlatformId) ?? "");
        item.Tag = platform;
        lvPaths.Items.Add(item);
      }
      // Selecting the first row means Browse works at once; with no platforms, Browse just
      // returns.
      if (lvPaths.Items.Count > 0)
        lvPaths.Items[0].Selected = true;
    }

    private void btnBrowse_Click(object sender, EventArgs e)
    {
      if (lvPaths.SelectedItems.Count == 0)
        return;
      // No model is passed: another platform's file has the same name as the assembly, which the
      // model's duplicate check would refuse.
      string path = Dialogs.OpenComponentFileDialog(null, "Assembly Location");
      if (!string.IsNullOrEmpty(path))
        lvPaths.SelectedItems[0].SubItems[1].Text = path;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      Model model = assembly.Model;
      // One undo scope groups all the path changes so they undo as a single step; finally closes
      // the scope even if a write throws.
      model.UndoEngine.BeginUndoScope(string.Format("Assembly Location '{0}'", assembly.DisplayName));
      try
      {
        foreach (ListViewItem item in lvPaths.Items)
        {
          int platformId = ((TargetPlatform)item.Tag).PlatformId;
          string path = item.SubItems[1].Text;
          // An empty path on a non-default row is passed as null. The default row sets Path only
          // when its text is non-empty and differs, so clearing it keeps the old Path.
          if (platformId != model.DefaultPlatformId)
            assembly.AddPlatformPath(platformId, path.Length == 0 ? null : path);
          else if (path.Length > 0 && path != assembly.Path)
            assembly.Path = path;
        }
      }
      finally
      {
        model.UndoEngine.EndUndoScope();
      }
      // This is reached only if no write threw, and it closes the modal form.
      DialogResult = DialogResult.OK;
    }

    private void lvPaths_DoubleClick(object sender, EventArgs e)
    {
      btnBrowse_Click(sender, e);
    }
  }
}
