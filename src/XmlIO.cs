/*
 * Writes an object as XML to a file path and reads typed XML back from a Resources TextAsset, both
 * through XmlSerializer for T.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public static class XmlIO
{
	public static void SaveXml<T>(this object deserializedXml, string path) where T : class
	{
		// FileMode.Create replaces any existing file at path.
		using (var fileStream = new FileStream(path, FileMode.Create))
		{
			var serializer = new XmlSerializer(typeof(T));
			serializer.Serialize(fileStream, deserializedXml);
		}
	}

	public static T LoadXml<T>(string textAssetName) where T : class
	{
		// If no TextAsset has this name, the cast yields null and reading .text throws.
		var textAsset = Resources.Load(textAssetName, typeof(TextAsset)) as TextAsset;
		using (var stringReader = new StringReader(textAsset.text))
		{
			var serializer = new XmlSerializer(typeof(T));
			var deserializeObject = serializer.Deserialize(stringReader) as T;
			return deserializeObject;
		}
	}
}
