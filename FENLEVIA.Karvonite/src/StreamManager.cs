using System;
using System.IO;

namespace FENLEVIA.Karvonite
{
	static class StreamManager
	{
		private const int bufferSize = 1024 * 32;

		internal static void CopyStream(Stream input, Stream output)
		{
			byte[] buffer = new byte[bufferSize];
			int count;
			while((count = input.Read(buffer, 0, bufferSize)) > 0)
			{
				output.Write(buffer, 0, count);
			}
			output.Flush();
		}

		/// <summary>
		/// Copies exactly bytes from input, in 32 KB batches followed by a remainder. Each batch is
		/// read in full, as a Read may return fewer bytes than requested.
		/// </summary>
		internal static void CopyStream(Stream input, long bytes, Stream output)
		{
			byte[] buffer = new byte[bufferSize];

			if(bytes <= bufferSize)
			{
				output.Write(buffer, 0, ReadBatch(input, buffer, Convert.ToInt32(bytes)));
				return;
			}

			long totalCount = 0;
			// For example, 70000 bytes gives 2 full batches of 32768, and the final read covers
			// the remaining 4464.
			int fullBatches = Convert.ToInt32(bytes / bufferSize);
			for(int i = 0; i < fullBatches; i++)
			{
				int count = ReadBatch(input, buffer, bufferSize);
				totalCount += count;
				output.Write(buffer, 0, count);
			}

			// The remainder is bytes minus what the full batches read, which is always under 32 KB
			// here.
			totalCount = ReadBatch(input, buffer, Convert.ToInt32(bytes - totalCount));
			output.Write(buffer, 0, Convert.ToInt32(totalCount));
		}

		// Reads count bytes into the buffer, or fewer only where the input ends.
		static int ReadBatch(Stream input, byte[] buffer, int count)
		{
			int total = 0;
			int read;
			while(total < count && (read = input.Read(buffer, total, count - total)) > 0)
			{
				total += read;
			}
			return total;
		}
	}
}
