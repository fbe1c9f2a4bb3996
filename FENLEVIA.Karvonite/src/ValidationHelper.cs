/*
 * Argument guards that throw before any work starts. The string checks reject null with
 * ArgumentNullException, and empty or whitespace-only text such as "   " with ArgumentException.
 * The enum checks throw ArgumentOutOfRangeException for any value outside the range from the
 * first-named member to the last, such as an arbitrary integer cast to EndChangeAction.
 */
using System;

namespace FENLEVIA.Karvonite
{
	internal static class ValidationHelper
	{
		internal static void CheckArgumentString(string source, string paramName)
		{
			if (source == null)
				throw new ArgumentNullException(paramName);
			if (source.Trim().Length == 0)
				throw new ArgumentException(
					"The specified persistence model source is a zero-length string or contains only white space.",
					paramName);
		}

		internal static void CheckEndChangeAction(EndChangeAction endChangeAction, string paramName)
		{
			// Relies on the enum members being numbered so that Commit and Discard bound every
			// valid value.
			if ((endChangeAction < EndChangeAction.Commit) || (endChangeAction > EndChangeAction.Discard))
				throw new ArgumentOutOfRangeException(paramName);
		}

		internal static void CheckExistingFileAction(ExistingFileAction action, string paramName)
		{
			if ((action < ExistingFileAction.DoNotOverwrite) || (action > ExistingFileAction.Overwrite))
				throw new ArgumentOutOfRangeException(paramName);
		}

		internal static void CheckObjectLibraryAccessMode(ObjectLibraryAccessMode accessMode, string paramName)
		{
			if ((accessMode < ObjectLibraryAccessMode.ReadWrite) || (accessMode > ObjectLibraryAccessMode.ExclusiveRead))
				throw new ArgumentOutOfRangeException(paramName);
		}

		internal static void CheckObjectSpaceMode(ObjectSpaceOpenMode mode, string paramName)
		{
			if ((mode < ObjectSpaceOpenMode.ReadWrite) || (mode > ObjectSpaceOpenMode.ReadOnly))
				throw new ArgumentOutOfRangeException(paramName);
		}

		/// <summary>
		/// Trim removes only whitespace, so a path made of other invalid characters still passes
		/// here.
		/// </summary>
		internal static void CheckPath(string path, string paramName)
		{
			if (path == null)
				throw new ArgumentNullException(paramName);
			if (path.Trim().Length == 0)
				throw new ArgumentException(
					"The specified path is a zero-length string or contains only white space.", paramName);
		}

		internal static void CheckRefreshMode(RefreshMode refreshMode, string paramName)
		{
			if ((refreshMode < RefreshMode.KeepChanges) || (refreshMode > RefreshMode.Overwrite))
				throw new ArgumentOutOfRangeException(paramName);
		}
	}
}
