using System;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace PersistenceModelEditor.Presentation
{
  /// <summary>
  /// Chooses the target platforms of the model shown in the main window and its default one. The
  /// default platform stays checked.
  /// </summary>
  internal partial class PlatformManagerForm : Form
  {
    private readonly Model model;

    public PlatformManagerForm()
    {
      InitializeComponent();
      model = formIDE.Model;
      foreach (TargetPlatform platform in TargetPlatform.GetPlatforms())
      {
        clbPlatforms.Items.Add(platform, model.IsSupportedPlatform(platform.PlatformId));
        cbDefault.Items.Add(platform);
        if (platform.PlatformId == model.DefaultPlatformId)
          cbDefault.SelectedItem = platform;
      }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      TargetPlatform defaultPlatform = (TargetPlatform)cbDefault.SelectedItem;
      model.UndoEngine.BeginUndoScope("Target Platforms");
      try
      {
        // The new default comes first, so the old one can then be removed.
        if (defaultPlatform.PlatformId != model.DefaultPlatformId)
          model.DefaultPlatformId = defaultPlatform.PlatformId;
        for (int i = 0; i < clbPlatforms.Items.Count; i++)
        {
          int platformId = ((TargetPlatform)clbPlatforms.Items[i]).PlatformId;
          bool isChecked = clbPlatforms.GetItemChecked(i);
          if (isChecked && !model.IsSupportedPlatform(platformId))
            model.AddPlatform(platformId);
          else if (!isChecked && model.IsSupportedPlatform(platformId))
            model.RemovePlatform(platformId);
        }
      }
      finally
      {
        model.UndoEngine.EndUndoScope();
      }
      DialogResult = DialogResult.OK;
    }

    private void cbDefault_SelectedIndexChanged(object sender, EventArgs e)
    {
      int index = clbPlatforms.Items.IndexOf(cbDefault.SelectedItem);
      if (index >= 0)
        clbPlatforms.SetItemChecked(index, true);
    }

    private void clbPlatforms_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      // The default platform cannot be removed, so it stays checked.
      if (e.NewValue == CheckState.Unchecked && clbPlatforms.Items[e.Index] == cbDefault.SelectedItem)
        e.NewValue = CheckState.Checked;
    }
  }
}
