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
		/// Copies exactly bytes from input, in 32 KB batches followed by a remainder. The code
		/// assumes each Read fills the requested count.
		/// </summary>
		internal static void CopyStream(Stream input, long bytes, Stream output)
		{
			byte[] buffer = new byte[bufferSize];

			if(bytes <= bufferSize)
			{
				input.Read(buffer, 0, Convert.ToInt32(bytes));
				output.Write(buffer, 0, Convert.ToInt32(bytes));
				return;
			}

			long totalCount = 0;
			// For example, 70000 bytes gives 2 full batches of 32768, and the final read covers
			// the remaining 4464.
			int fullBatches = Convert.ToInt32(Decimal.Truncate((decimal)(bytes / bufferSize)));
			for(int i = 0; i < fullBatches; i++)
			{
				totalCount += input.Read(buffer, 0, bufferSize);
				output.Write(buffer, 0, bufferSize);
			}

			// The remainder is bytes minus what the full batches read, which is always under 32 KB
			// here.
			totalCount = input.Read(buffer, 0, Convert.ToInt32(bytes - totalCount));
			output.Write(buffer, 0, Convert.ToInt32(totalCount));
		}
	}
}
