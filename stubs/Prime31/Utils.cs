// Stand-in for the Prime31 plugins' helpers (not rebuilt): logs an object as JSON, for real, with System.Text.Json.
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(JsonSerializer.Serialize(obj, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
