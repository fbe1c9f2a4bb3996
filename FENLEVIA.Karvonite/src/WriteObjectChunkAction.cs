/*
 * Callback signature taking an object slot, an output stream and stored object data.
 */
using System.IO;

namespace FENLEVIA.Karvonite
{
  internal delegate void WriteObjectChunkAction(ObjectSlot slot, MemoryStream output, MemoryStream storedObjectData);
}
