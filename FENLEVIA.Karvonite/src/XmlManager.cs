using System.IO;
using System.Xml;

namespace FENLEVIA.Karvonite
{
	/// <summary>
	/// Holds shared reader and writer settings. Both allow fragments and skip character checking.
	/// </summary>
	static class XmlManager
	{
		static readonly XmlReaderSettings readerSettings = new XmlReaderSettings()
		{
			CheckCharacters = false,
			ConformanceLevel = ConformanceLevel.Fragment,
			IgnoreComments = true,
			IgnoreWhitespace = true,
			ValidationType = ValidationType.None
		};

		static readonly XmlWriterSettings writerSettings = new XmlWriterSettings()
		{
			CheckCharacters = false,
			ConformanceLevel = ConformanceLevel.Fragment,
			Indent = false,
			OmitXmlDeclaration = true
		};

		/// <summary>
		/// This writes to the shared static settings, so the settings are locked until the reader
		/// is created. XmlReader.Create copies the settings at the time of the call.
		/// </summary>
		internal static XmlReader CreateReader(Stream input, bool closeInput)
		{
			lock(readerSettings)
			{
				readerSettings.CloseInput = closeInput;
				return XmlReader.Create(input, readerSettings);
			}
		}

		/// <summary>
		/// CloseOutput is also set on the shared static settings, which are locked the same way.
		/// </summary>
		internal static XmlWriter CreateWriter(Stream output, bool closeOutput)
		{
			lock(writerSettings)
			{
				writerSettings.CloseOutput = closeOutput;
				return XmlWriter.Create(output, writerSettings);
			}
		}
	}
}
