/*
 * Shows one model error as an icon, a title of its level and number, and its read-only message,
 * all filled in by the Error setter.
 */
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;

namespace PersistenceModelEditor.Presentation
{
  /// <summary>
  /// Shows the level, number and message of one model error.
  /// </summary>
  internal partial class ErrorHelpForm : Form
  {
    private ModelElementError error;

    internal ErrorHelpForm()
    {
      InitializeComponent();
    }

    internal ModelElementError Error
    {
      get { return error; }
      set
      {
        error = value;
        // Setting null only stores it; the controls keep showing the previous error.
        if (error == null)
          return;
        switch (error.ErrorLevel)
        {
          case ErrorLevel.Warning:
            pictureBox1.Image = Properties.Resources.Warning32x32;
            break;
          // FatalError and Error share the error icon; any other level falls to the message icon.
          case ErrorLevel.FatalError:
          case ErrorLevel.Error:
            pictureBox1.Image = Properties.Resources.Error32x32;
            break;
          default:
            pictureBox1.Image = Properties.Resources.Message32x32;
            break;
        }
        // The enum formats as its name, so level Warning with number 12 gives "Warning 12".
        lblTitle.Text = string.Format("{0} {1}", error.ErrorLevel, error.ErrorNumber);
        tbMessage.Text = error.Message;
      }
    }
  }
}
