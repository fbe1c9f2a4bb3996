using System;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;

namespace PersistenceModelEditor.Presentation
{
  /// <summary>
  /// Lets the user pick one of several types, such as a dictionary's key or value type.
  /// </summary>
  internal partial class SelectTypeForm : Form
  {
    private IReflectedType[] types;

    public SelectTypeForm()
    {
      InitializeComponent();
    }

    internal IReflectedType SelectedType
    {
      get { return lbTypes.SelectedIndex < 0 ? null : types[lbTypes.SelectedIndex]; }
    }

    internal void SetTypes(IReflectedType[] types)
    {
      this.types = types;
      lbTypes.Items.Clear();
      foreach (IReflectedType type in types)
        lbTypes.Items.Add(type.FullDisplayName);
      if (types.Length > 0)
        lbTypes.SelectedIndex = 0;
    }

    private void lbTypes_DoubleClick(object sender, EventArgs e)
    {
      if (SelectedType != null)
        DialogResult = DialogResult.OK;
    }
  }
}
