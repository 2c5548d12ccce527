// Stand-in for Prime31's Utils.logObject: logs an object, or each item of a list.
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			IEnumerable list = obj as IEnumerable;
			if (list == null || obj is string)
			{
				Debug.Log(obj == null ? "null" : obj.ToString());
				return;
			}
			foreach (object item in list)
				Debug.Log(item == null ? "null" : item.ToString());
		}
	}
}
