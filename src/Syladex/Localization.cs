/*
 * Looks up a text by key. On the first call it loads the XML resource named after
 * Application.systemLanguage and caches the result. Each string element maps its name attribute to
 * its inner text, with a later duplicate name replacing an earlier one. A key that is not there
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Syladex {
	// The game's texts in the system language, read once from Resources/Localization/<language>.
	public static class Localization {
		private static Dictionary<string, string> strings;

		public static string GetString(string key) {
			if (strings == null) {
				strings = Load();
			}
			return strings[key];
		}

		private static Dictionary<string, string> Load() {
			TextAsset asset = (TextAsset)Resources.Load("Localization/" + Application.systemLanguage);
			XmlDocument document = new XmlDocument();
			document.LoadXml(asset.text);
			Dictionary<string, string> loaded = new Dictionary<string, string>();
			foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("string")) {
				loaded[element.GetAttribute("name")] = element.InnerText;
			}
			return loaded;
		}
	}
}
