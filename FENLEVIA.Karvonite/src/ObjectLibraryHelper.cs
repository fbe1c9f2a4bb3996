/*
 * Provides guards and low-level file access for an object library. The helper checks the open or
 * closed state and the access mode, and rounds lengths up to 128-byte chunk sizes.
 * ObjectLibraryStorage owns one FileStream: an XML header sits at offset 0 inside a reserved
 * 8192-byte region, and an XML index is appended at the end of the file, with its offset recorded
 * in the header. Chunks may be written only between BeginUpdate and EndUpdate: the first
 * BeginUpdate cuts the stored index off, and the last EndUpdate appends a new one and rewrites the
 * header. Each method sets the stream position itself before it reads or writes.
 */
using System;
using System.IO;
using System.Xml;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite
{
	internal static class ObjectLibraryHelper
	{
		internal static void CheckClosed(ObjectLibrary objectLibrary)
		{
			if (objectLibrary.IsOpen == true)
				throw new InvalidOperationException("Object library is open.");
		}

		internal static void CheckOpen(ObjectLibrary objectLibrary)
		{
			if (objectLibrary.IsOpen == false)
				throw new InvalidOperationException("Object library is closed.");
		}

		internal static void CheckReadWriteAccessMode(ObjectLibrary objectLibrary)
		{
			if (objectLibrary.AccessMode != ObjectLibraryAccessMode.ReadWrite)
				throw new InvalidOperationException("Object library is read-only.");
		}

		/// <summary>
		/// Rounds up to the next multiple of 128 that lies strictly above length. For 300,
		/// truncate(2.34) + 1 = 3, giving 384. An exact multiple such as 256 also gives 384, and 0
		/// gives 128. Decimal arithmetic avoids floating-point rounding.
		/// </summary>
		internal static long GetOptimalChunkCapacity(long length)
		{
			return Convert.ToInt64((Math.Truncate(length/128M) + 1M)*128M);
		}
	}

	internal sealed class ObjectLibraryStorage : IDisposable
	{
		/// <summary>
		/// Bytes reserved at the start of the file for the header; a newly created file is exactly
		/// this long, and its index position starts here.
		/// </summary>
		private const int HeaderCapacity = 8192;

		private int idGenerator;
		private long indexPosition;
		private readonly Guid persistenceModelGuid;
		private readonly FileStream stream;
		private int updateCount;
		private string version = "4.5";

		private ObjectLibraryStorage(string path, Guid persistenceModelGuid)
		{
			this.persistenceModelGuid = persistenceModelGuid;
			indexPosition = HeaderCapacity;
			stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
			stream.SetLength(HeaderCapacity);

			WriteHeader();
		}

		/// <summary>
		/// Opens an existing file and reads the header attributes from offset 0. IdGenerator,
		/// IndexPosition and PersistenceModelGuid must be present and well formed, or XmlConvert
		/// throws.
		/// </summary>
		private ObjectLibraryStorage(string path, ObjectLibraryAccessMode accessMode)
		{
			stream = ObjectLibraryStorageHelper.Open(path, accessMode, 15);

			using (XmlReader reader = XmlManager.CreateReader(stream, false))
			{
				reader.MoveToContent();
				reader.GetAttribute("ObjectCount");
				idGenerator = XmlConvert.ToInt32(reader.GetAttribute("IdGenerator"));
				indexPosition = XmlConvert.ToInt64(reader.GetAttribute("IndexPosition"));
				persistenceModelGuid = XmlConvert.ToGuid(reader.GetAttribute("PersistenceModelGuid"));
				version = reader.GetAttribute("Version");
			}
		}

		public void Dispose()
		{
			Close();
		}

		private void WriteHeader()
		{
			stream.Position = 0;
			using (XmlWriter writer = XmlManager.CreateWriter(stream, false))
			{
				writer.WriteStartElement("Header");
				writer.WriteAttributeString("IdGenerator", XmlConvert.ToString(idGenerator));
				writer.WriteAttributeString("IndexPosition", XmlConvert.ToString(indexPosition));
				writer.WriteAttributeString("PersistenceModelGuid", XmlConvert.ToString(PersistenceModelGuid));
				writer.WriteAttributeString("Version", Version);
				writer.WriteEndElement();
				writer.Flush();
			}
		}

		private void WriteIndex(Stream input)
		{
			stream.Position = stream.Length;
			indexPosition = stream.Position;
			StreamManager.CopyStream(input, stream);
		}

		/// <summary>
		/// Updates nest by count. Only the outermost call truncates the file at indexPosition,
		/// which drops the stored index; EndUpdate later appends a new one.
		/// </summary>
		internal void BeginUpdate()
		{
			updateCount++;
			if (updateCount == 1)
				stream.SetLength(indexPosition);
		}

		internal void Close()
		{
			stream.Flush();
			stream.Close();
		}

		internal static void Create(string path, Guid persistenceModelGuid)
		{
			// Constructing the object writes the header, and disposing it straight away flushes
			// and closes the new file.
			using (new ObjectLibraryStorage(path, persistenceModelGuid)) { }
		}

		/// <summary>
		/// A call with no matching BeginUpdate is ignored. When the count returns to zero and
		/// indexData is given, the index is appended at the current end of the file, its offset is
		/// saved, and the header is rewritten with version 4.5. If indexData is null, the header is
		/// left as it was.
		/// </summary>
		internal void EndUpdate(MemoryStream indexData)
		{
			if (updateCount > 0)
			{
				updateCount--;
				if ((updateCount == 0) && (indexData != null))
				{
					WriteIndex(indexData);
					version = "4.5";
					WriteHeader();
				}
			}
		}

		/// <summary>
		/// The header is rewritten on every call, so the incremented counter reaches the file
		/// before the id is handed out.
		/// </summary>
		internal int GetNewIdentity()
		{
			idGenerator++;
			WriteHeader();
			return idGenerator;
		}

		/// <summary>
		/// Opens the file read-write only long enough to take one id, then closes it.
		/// </summary>
		internal static int GetNewIdentity(string path)
		{
			using (ObjectLibraryStorage storage = Open(path, ObjectLibraryAccessMode.ReadWrite))
			{
				return storage.GetNewIdentity();
			}
		}

		internal XmlReader GetIndexReader()
		{
			stream.Position = indexPosition;
			return XmlManager.CreateReader(stream, false);
		}

		/// <summary>
		/// True only while nothing follows the reserved header, as right after Create.
		/// </summary>
		internal bool IsEmpty
		{
			get { return stream.Length == HeaderCapacity; }
		}

		internal long Length
		{
			get { return stream.Length; }
		}

		internal static ObjectLibraryStorage Open(string path, ObjectLibraryAccessMode accessMode)
		{
			return new ObjectLibraryStorage(path, accessMode);
		}

		internal Guid PersistenceModelGuid
		{
			get { return persistenceModelGuid; }
		}

		internal void ReadChunk(long startingPosition, long length, Stream output)
		{
			stream.Position = startingPosition;
			StreamManager.CopyStream(stream, length, output);
		}

		internal string Version
		{
			get { return version; }
		}

		/// <summary>
		/// Allowed only between BeginUpdate and EndUpdate.
		/// </summary>
		internal void WriteChunk(long startingPosition, Stream input)
		{
			if (updateCount == 0)
				throw new InvalidOperationException("Updates not allowed.");

			stream.Position = startingPosition;
			StreamManager.CopyStream(input, stream);
		}
	}
}
