using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

public class Serializer
{
	public static BinaryFormatter bf = new BinaryFormatter ();

	/// <summary>
	/// Returns null when the file is missing, cannot be read, or holds another type; errors are
	/// only logged.
	/// </summary>
	public static T LoadfromFile<T> (string filename) where T: class
		//T denotes a generic type that must be binded to an actual class or struct when the method is called
	{
		if (File.Exists (filename)) {
			try {
				using (Stream s = File.OpenRead (filename)) {
					return bf.Deserialize (s) as T;
				}
			} catch (Exception e) {
				Debug.Log (e.Message);
			}
		}
		return null;
	}

	public static void SavetoFile<T> (string filename, T data) where T: class
	{
		using (Stream s = File.Create (filename)) {
			bf.Serialize (s, data);
		}
	}

	public static void SavetoPlayerPrefs (string prefKey, object serializableObject)
	{
		MemoryStream ms = new MemoryStream ();
		bf.Serialize (ms, serializableObject); // Save our object into the stream
		// PlayerPrefs holds only strings and numbers, so the binary stream is stored as Base64.
		string byteString = Convert.ToBase64String (ms.ToArray ()); // We need our object represented in a string
		PlayerPrefs.SetString (prefKey, byteString); // Save our object represented as a string
	}

	public static T LoadfromPlayerPrefs<T> (string prefKey)
	{
		// A missing key gives default(T); a corrupted value throws instead.
		if (!PlayerPrefs.HasKey (prefKey))
			return default(T);
		
		string serializedObject = PlayerPrefs.GetString (prefKey); // Collect our string representation
		MemoryStream ms = new MemoryStream (Convert.FromBase64String (serializedObject)); // Convert string into a MemoryStream
		T deserializedObject = (T)bf.Deserialize (ms); // Derserialize stream back into an object
		return deserializedObject; // Now we have returned our player object
	}
}
