/*
 * Saves and loads game state by asking every Storage component on the listed objects to save or
 * load itself, and records the current scene in PlayerPrefs. The instance registers itself in
 * Awake, so the static save and load do nothing before that. The scene key is deleted on Start and
 * written again on quit. Two helpers turn a Transform into text and back.
 */
using UnityEngine;

public class DataStorage : MonoBehaviour
{
	public GameObject[] elements;
	
	public static Game.Scene scene
	{
		// Reads 0 when the key is absent, as it is after Start deletes it.
		get { return (Game.Scene)(PlayerPrefs.HasKey(DATA_STORAGE) ? PlayerPrefs.GetInt(DATA_STORAGE) : 0); }
	}
	
	private const string DATA_STORAGE = "DataStorage";
	private static DataStorage dataStorage;
	
	private static string separator = "&";
	
	private void Awake()
	{
		dataStorage = this;
	}
	
	private void Start()
	{
		clearKey();
	}
	
	private void OnApplicationQuit()
	{
		save();
	}
	
	private void clearKey()
	{
		PlayerPrefs.DeleteKey(DATA_STORAGE);
	}
	
	public static void save()
	{
		if (dataStorage != null)
		{
			foreach(GameObject go in dataStorage.elements)
			{
				foreach(Storage storage in go.GetComponents(typeof(Storage)))
				{
					storage.save();
				}
			}
			PlayerPrefs.SetInt(DATA_STORAGE, Game.scene);
		}
	}
	
	public static void load()
	{
		if (dataStorage != null)
		{
			foreach(GameObject go in dataStorage.elements)
			{
				foreach(Storage storage in go.GetComponents(typeof(Storage)))
				{
					storage.load();
				}
			}
		}
	}
	
	public static string packingTransform(Transform transform)
	{
		string result = string.Empty;
		result += transform.position.x + separator;
		result += transform.position.y + separator;
		result += transform.position.z + separator;
		result += transform.rotation.x + separator;
		result += transform.rotation.y + separator;
		result += transform.rotation.z + separator;
		result += transform.rotation.w;
		return result;
	}
	
	public static bool unpackingTransform(Transform transform, string arg)
	{
		// Expects exactly seven parts, such as "1&2&3&0&0&0&1"; any other count leaves the
		// transform untouched and returns false.
		string[] data = arg.Split(separator[0]);
		if (data.Length == 7)
		{
			int i = 0;
			transform.position = new Vector3(float.Parse(data[i++]),
											 float.Parse(data[i++]),
											 float.Parse(data[i++]));
			transform.rotation = new Quaternion(float.Parse(data[i++]),
											    float.Parse(data[i++]),
											    float.Parse(data[i++]),
											    float.Parse(data[i++]));
			return true;
		}
		return false;
	}
}
