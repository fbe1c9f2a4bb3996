/*
 * SetReflectedType has to run before Browse, because it stores the model that the browse dialog
 * receives and fills the message. The user then types or browses to a path, and AssemblyPath
 * returns the text box contents.
 */
using System;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;

namespace PersistenceModelEditor.Presentation
{
  /// <summary>
  /// Asks for the file of the assembly that declares a type, when that assembly is not in the
  /// model.
  /// </summary>
  internal partial class TypeLocatorForm : Form
  {
    private Model model;

    public TypeLocatorForm()
    {
      InitializeComponent();
    }

    internal string AssemblyPath
    {
      get { return tbPath.Text; }
    }

    internal void SetReflectedType(Model model, IReflectedType type)
    {
      this.model = model;
      lblMessage.Text = string.Format("The type '{0}' is declared in the assembly '{1}', which is not in the persistence model. Locate the assembly file to add it:",
        type.FullDisplayName, type.AssemblyName);
    }

    private void btnBrowse_Click(object sender, EventArgs e)
    {
      string path = Dialogs.OpenComponentFileDialog(model, "Locate Assembly");
      // An empty result, as from a cancelled dialog, leaves any typed path unchanged.
      if (!string.IsNullOrEmpty(path))
        tbPath.Text = path;
    }

    private void tbPath_TextChanged(object sender, EventArgs e)
    {
      // Text of only spaces, such as "  ", trims to length 0 and keeps OK disabled. AssemblyPath
      // still returns the untrimmed text.
      btnOK.Enabled = tbPath.Text.Trim().Length > 0;
    }
  }
}
