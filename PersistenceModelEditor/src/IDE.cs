/*
 * Keeps editor-wide state: the recently opened model list, shared XML reader and writer settings,
 * and the main window's saved bounds and recent list, stored in a per-user, per-assembly isolated
 * storage file. Save writes an Environment element whose attributes and RecentModels children Load
 * reads back. The two must agree on element and attribute names and on XmlConvert formatting. Open
 * checks a model file's version before loading it and adds only successful opens to the recent
 * list, which Save then persists.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml;
using FENLEVIA.Karvonite.Modeling;

namespace PersistenceModelEditor
{
  internal static class IDE
  {
    public static readonly RecentFilesManager RecentModels = new RecentFilesManager(10);
    /// <summary>
    /// CloseInput makes a reader built with these settings also close the stream it was given.
    /// </summary>
    public static readonly XmlReaderSettings XmlReaderSettings = new XmlReaderSettings { IgnoreComments = true, IgnoreWhitespace = true, CloseInput = true };
    /// <summary>
    /// CloseOutput means disposing a writer built from these settings also closes the stream
    /// underneath it.
    /// </summary>
    public static readonly XmlWriterSettings XmlWriterSettings = new XmlWriterSettings { Indent = true, CloseOutput = true };
    private const string storageFileName = "KarvoniteModelEditor.Environment";
    internal static string[] Args;

    /// <summary>
    /// Restores window bounds, window state and the recent-models list from the stored environment
    /// file; with no stored file it returns at once and the form keeps its current size and
    /// position.
    /// </summary>
    internal static void Load(Form form)
    {
      using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
      {
        if (store.GetFileNames(storageFileName).Length == 0)
          return;
        using (FileStream fileStream = new IsolatedStorageFileStream(storageFileName, FileMode.Open, FileAccess.Read, store))
        {
          XmlDocument document = new XmlDocument();
          document.Load(fileStream);
          XmlNode environmentNode = document["Environment"];
          // Size and Location are applied before WindowState, so a window saved as maximized still
          // has its normal bounds to return to when restored.
          form.Size = new System.Drawing.Size(XmlConvert.ToInt32(environmentNode.Attributes["Width"].Value), XmlConvert.ToInt32(environmentNode.Attributes["Height"].Value));
          form.Location = new System.Drawing.Point(XmlConvert.ToInt32(environmentNode.Attributes["Left"].Value), XmlConvert.ToInt32(environmentNode.Attributes["Top"].Value));
          // Parses the enum name that Save wrote with ToString, e.g. "Maximized".
          form.WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), environmentNode.Attributes["WindowState"].Value);
          XmlNode modelViewNode = environmentNode["ModelView"];
          XmlAttribute formatAttribute = modelViewNode.Attributes["MemberDisplayFormat"];
          // Clearing first makes the stored list replace, rather than extend, any entries already
          // present; each FileName element's text is then re-added in document order.
          RecentModels.Clear();
          XmlNode recentModelsNode = environmentNode["RecentModels"];
          foreach (XmlNode fileNameNode in recentModelsNode.ChildNodes)
            RecentModels.Add(fileNameNode.FirstChild.Value);
        }
      }
    }

    /// <summary>
    /// Returns the loaded model, or null after showing a message when the file's version does not
    /// start with "4." (e.g. "3.1" is rejected) or when loading throws; callers must check for
    /// null.
    /// </summary>
    public static Model Open(string fileName)
    {
      string version = Model.GetVersion(fileName);
      if (!version.StartsWith("4."))
      {
        Dialogs.ShowMessage("The requested persistence model file is saved in an older format and cannot be opened.", MessageBoxIcon.Hand);
        return null;
      }
      Model newModel;
      try
      {
        newModel = Model.OpenModel(fileName);
      }
      catch
      {
        // Any exception from OpenModel is reported the same way, with the file name in the
        // message.
        Dialogs.ShowMessage(String.Format("The requested file '{0}' cannot be opened.", fileName), MessageBoxIcon.Hand);
        return null;
      }
      // Only files that passed both checks reach the recent list.
      RecentModels.Add(fileName);
      return newModel;
    }

    public static formIDE MainForm { get; set; }

    /// <summary>
    /// Writes the environment file that Load reads back, replacing any earlier one because of
    /// FileMode.Create.
    /// </summary>
    public static void Save(Form form)
    {
      using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
      {
        using (FileStream fileStream = new IsolatedStorageFileStream(storageFileName, FileMode.Create, store))
        {
          using (XmlWriter xmlWriter = XmlWriter.Create(fileStream, XmlWriterSettings))
          {
            xmlWriter.WriteStartElement("Environment");
            System.Drawing.Size windowSize;
            System.Drawing.Point windowLocation;
            // When the window is maximized or minimized, Size and Location describe that state, so
            // RestoreBounds supplies the normal-window bounds that Load should restore.
            switch (form.WindowState)
            {
              case FormWindowState.Normal:
                windowSize = form.Size;
                windowLocation = form.Location;
                break;
              default:
                windowSize = form.RestoreBounds.Size;
                windowLocation = form.RestoreBounds.Location;
                break;
            }
            xmlWriter.WriteAttributeString("Left", XmlConvert.ToString(windowLocation.X));
            xmlWriter.WriteAttributeString("Top", XmlConvert.ToString(windowLocation.Y));
            xmlWriter.WriteAttributeString("Width", XmlConvert.ToString(windowSize.Width));
            xmlWriter.WriteAttributeString("Height", XmlConvert.ToString(windowSize.Height));
            xmlWriter.WriteAttributeString("WindowState", form.WindowState.ToString());
            // Written empty; Load reads this element, so it must still be present.
            xmlWriter.WriteStartElement("ModelView");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("RecentModels");
            string[] fileNames = RecentModels.GetFileNames();
            // Reversed because Load replays the entries through Add in document order; writing
            // them backwards makes that replay add them in the reverse of the order GetFileNames
            // returns.
            Array.Reverse(fileNames);
            foreach (string fileName in fileNames)
              xmlWriter.WriteElementString("FileName", fileName);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.Flush();
          }
        }
      }
    }
  }
}
