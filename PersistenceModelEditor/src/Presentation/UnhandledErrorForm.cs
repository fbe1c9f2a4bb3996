using System.Windows.Forms;

namespace PersistenceModelEditor.Presentation
{
  /// <summary>
  /// Shows the message of an unhandled exception; the application closes after it.
  /// </summary>
  internal partial class UnhandledErrorForm : Form
  {
    internal UnhandledErrorForm()
    {
      InitializeComponent();
    }
  }
}
