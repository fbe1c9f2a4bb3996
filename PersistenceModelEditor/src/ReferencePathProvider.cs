/*
 * Returns the reference folder paths listed for one platform id in ReferencePaths.xml beside the
 * executable, with the %Windir% and %ProgramFiles% placeholders expanded. A missing file yields an
 * empty array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace PersistenceModelEditor {
	internal static class ReferencePathProvider {
		private static string ResolvePath(string path) {
			path = path.Replace("%Windir%", Environment.GetEnvironmentVariable("Windir"));
			path = path.Replace("%ProgramFiles%", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
			return path;
		}
		internal static string[] GetPaths(int platformId) {
			var list = new List<string>();
			var fileName = Path.Combine(Application.StartupPath, "ReferencePaths.xml");
			if (File.Exists(fileName)) {
				var xDoc = XDocument.Load(fileName);
				foreach (var platformNode in xDoc.Descendants("Platform")) {
					// Every Platform element with a matching Id contributes its paths, so repeated
					// entries add up. A non-numeric Id makes int.Parse throw.
					var currPlatformId = int.Parse(platformNode.Attribute("Id").Value);
					if (currPlatformId == platformId)
						foreach (var pathNode in platformNode.Descendants("Path"))
							list.Add(ResolvePath(pathNode.Value));
				}
			}
			return list.ToArray();
		}
	}
}
