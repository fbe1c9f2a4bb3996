/*
 * A fixed registry of target platforms, each with a numeric id, a PlatformType and a display
 * description. The static constructor builds six entries and sorts them by description, ignoring
 * case. GetPlatforms therefore lists .NET Compact Framework 3.5, .NET Framework 3.5 and .NET
 * Framework 4.0, then the three XNA entries. GetPlatform looks up a single entry by id.
 */
using System;
using System.Collections.Generic;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
	internal sealed class TargetPlatform
	{
		private static readonly List<TargetPlatform> platforms = new List<TargetPlatform>();

		/// <summary>
		/// Static field initializers run before the static constructor body, so these ids are
		/// already set when the list is filled.
		/// </summary>
		internal static readonly int NETFramework35Id = 1000;
		internal static readonly int NETFramework40Id = 1001;
		internal static readonly int XNAFramework31WindowsId = 2000;
		internal static readonly int XNAFramework31Xbox360Id = 2001;
		internal static readonly int XNAFramework31ZuneId = 2002;
		internal static readonly int CompactFramework35Id = 3000;

		internal readonly string Description;
		internal readonly int PlatformId;
		internal readonly PlatformType PlatformType;

		static TargetPlatform()
		{
			platforms.Add(new TargetPlatform(NETFramework40Id, PlatformType.Windows, ".NET Framework 4.0"));
			platforms.Add(new TargetPlatform(NETFramework35Id, PlatformType.Windows, ".NET Framework 3.5"));
			platforms.Add(new TargetPlatform(XNAFramework31WindowsId, PlatformType.Windows, "XNA Framework 3.1 (Windows)"));
			platforms.Add(new TargetPlatform(XNAFramework31Xbox360Id, PlatformType.Xbox360, "XNA Framework 3.1 (Xbox360)"));
			platforms.Add(new TargetPlatform(XNAFramework31ZuneId, PlatformType.Zune, "XNA Framework 3.1 (Zune)"));
			platforms.Add(new TargetPlatform(CompactFramework35Id, PlatformType.CompactFramework, ".NET Compact Framework 3.5"));
			platforms.Sort((TargetPlatform x, TargetPlatform y) => String.Compare(x.Description, y.Description, StringComparison.OrdinalIgnoreCase));
		}

		private TargetPlatform(int platformId, PlatformType platformType, string description)
		{
			if (description == null)
				throw new ArgumentNullException("description");

			PlatformId = platformId;
			PlatformType = platformType;
			Description = description;
		}

		/// <summary>
		/// A linear scan; an unknown id returns null.
		/// </summary>
		internal static TargetPlatform GetPlatform(int platformId)
		{
			for (int i = 0; i < platforms.Count; i++)
			{
				if (platforms[i].PlatformId == platformId)
					return platforms[i];
			}
			return null;
		}

		internal static TargetPlatform[] GetPlatforms()
		{
			// Returns a copy, so callers cannot reorder or alter the shared list.
			return platforms.ToArray();
		}

		public override string ToString()
		{
			return Description;
		}
	}

}
