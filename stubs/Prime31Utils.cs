// Stand-in for a plugin helper (Prime31's Utils): logs an object, a dictionary entry by entry.
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			IDictionary dict = obj as IDictionary;
			if (dict == null) {
				Debug.Log(obj);
				return;
			}
			foreach (DictionaryEntry entry in dict)
				Debug.Log(entry.Key + ": " + entry.Value);
		}
	}
}
