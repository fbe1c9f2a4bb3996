using System;
using System.Windows.Forms;

namespace PersistenceModelEditor.Presentation
{
  internal partial class RenameForm : Form
  {
    private Func<string, bool> nameTaken;

    public RenameForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Shows the dialog with name in its text box. OK hands the new name to nameTaken: true (the
    /// name is taken, and the callback has said why) keeps the dialog open; false closes it.
    /// </summary>
    internal DialogResult ShowDialog(string name, Func<string, bool> nameTaken)
    {
      this.nameTaken = nameTaken;
      tbName.Text = name;
      tbName.SelectAll();
      return ShowDialog();
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      if (!nameTaken(tbName.Text))
        DialogResult = DialogResult.OK;
    }
  }
}
