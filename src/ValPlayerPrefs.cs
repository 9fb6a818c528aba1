/*
 * Stores int, float and string values through EncPlayerPrefs and adds a tamper check to each one:
 * every Set stores an MD5 digest under key+"_data" and a random salt index under key+"_count", and
 * every Get returns the default when the digest no longer matches. Keys that start with
 * PermanentKeyPrefix (case-insensitive) are also copied into three in-memory hashtables. Save
 * writes those tables to a DES-encrypted BinaryFormatter file, and the static constructor reads
 * them back. DeleteAllExceptPermanentKeys wipes EncPlayerPrefs, then writes the copied entries
 * back with new digests. DeleteAll clears both stores.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public sealed class ValPlayerPrefs
{
	/// <summary>
	/// Part of every digest input, both when writing and when checking; changing it makes every
	/// value already stored fail validation and read back as its default.
	/// </summary>
	private static readonly string PrivateKey = "PRIVATE_KEY_PLACEHOLDER";

	/// <summary>
	/// DES key for the permanent-entries file; it must stay 8 bytes, and load and save must use the
	/// same key, or an existing file can no longer be decrypted.
	/// </summary>
	private static readonly byte[] _permanentEntryCryptoKey = Encoding.ASCII.GetBytes("KEY_PLHD");

	/// <summary>
	/// DES IV, one 8-byte block, used by both load and save.
	/// </summary>
	private static readonly byte[] _permanentEntryCryptoIV = Encoding.ASCII.GetBytes("IV_PLHDR");

	/// <summary>
	/// Save writes the file here first and only then moves it over PermanentEntriesFilePath, so a
	/// failure while writing leaves the previous file in place.
	/// </summary>
	private static string TempPermanentEntriesFilePath = Application.persistentDataPath + "/tempPKeyData.bin";

	private static string PermanentEntriesFilePath = Application.persistentDataPath + "/PKeyData.bin";

	/// <summary>
	/// Compared with StartsWith ignoring case, so "permanentScore" and "PERMANENTScore" both count
	/// as permanent keys.
	/// </summary>
	public static string PermanentKeyPrefix = "Permanent";

	/// <summary>
	/// Read by both load and save; a file written with one setting cannot be read with the other.
	/// </summary>
	private static readonly bool PerfromPermanentEntryEncryption = true;

	/// <summary>
	/// The keys from here through StringEncryptionType are either section names in the saved file
	/// or type tags inside digest inputs; a type tag stops the same key and text from matching when
	/// checked under another type.
	/// </summary>
	private static readonly string PermanentEntryIntKey = "Int";

	private static readonly string PermanentEntryFloatKey = "Float";

	private static readonly string PermanentEntryStringKey = "String";

	private static readonly string IntEncryptionType = "int";

	private static readonly string FloatEncryptionType = "float";

	private static readonly string StringEncryptionType = "string";

	// static key for device ID
	private static string _deviceIdKey = "deIdKeyNilSet";

	/// <summary>
	/// When true, the permanent entries are logged after each load and before each save.
	/// </summary>
	private static bool _logPermanentEntries = false;

	// item index keys
	public static string[] _encryptionKeys = new string[]
	{
		"KEY_PLACEHOLDER_01",
		"KEY_PLACEHOLDER_02",
		"KEY_PLACEHOLDER_03",
		"KEY_PLACEHOLDER_04",
		"KEY_PLACEHOLDER_05",
		"KEY_PLACEHOLDER_06",
		"KEY_PLACEHOLDER_07",
		"KEY_PLACEHOLDER_08",
		"KEY_PLACEHOLDER_09",
		"KEY_PLACEHOLDER_10",
		"KEY_PLACEHOLDER_11",
		"KEY_PLACEHOLDER_12",
		"KEY_PLACEHOLDER_13",
		"KEY_PLACEHOLDER_14",
		"KEY_PLACEHOLDER_15",
		"KEY_PLACEHOLDER_16",
		"KEY_PLACEHOLDER_17",
		"KEY_PLACEHOLDER_18"
	};

	/// <summary>
	/// Holds copies of permanent-prefix ints as boxed ints keyed by the full key;
	/// LoadPermanentEntries replaces the whole table when the file has an Int section.
	/// </summary>
	private static Hashtable _permanentIntEntries = new Hashtable();

	private static Hashtable _permanentFloatEntries = new Hashtable();

	private static Hashtable _permanentStringEntries = new Hashtable();

	/// <summary>
	/// Runs before any member is used, so entries already on disk are in the hashtables before the
	/// first Set or Restore. A corrupt or truncated file leaves them empty.
	/// </summary>
	static ValPlayerPrefs()
	{
		// Any exception thrown out of a static constructor makes every later use of the class
		// throw TypeInitializationException, so load errors (bad decryption, a rejected type,
		// corrupt data) stop here.
		try
		{
			LoadPermanentEntries();
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Limits BinaryFormatter on load to the types that a hashtable of int, float and string values
	/// needs; any other type name in the file aborts deserialization with SerializationException.
	/// </summary>
	private sealed class PermanentEntriesBinder : SerializationBinder
	{
		private static readonly Type[] AllowedTypes = new Type[]
		{
			typeof(Hashtable),
			typeof(IEqualityComparer),
			typeof(IHashCodeProvider),
			typeof(IComparer),
			typeof(object),
			typeof(object[]),
			typeof(int),
			typeof(float),
			typeof(string)
		};

		/// <summary>
		/// Ignores assemblyName and looks the type up by name alone; a name that does not resolve
		/// is treated like a disallowed type.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName);
			if (type == null || Array.IndexOf(AllowedTypes, type) < 0)
			{
				throw new SerializationException("Unexpected type in permanent entries: " + typeName);
			}

			return type;
		}
	}

	/// <summary>
	/// Logs and returns when there is no file. Otherwise, each section found in the file replaces
	/// that type's table, and a section missing from the file leaves the current table unchanged.
	/// </summary>
	public static void LoadPermanentEntries()
	{
		if (!File.Exists(PermanentEntriesFilePath))
		{
			Debug.Log("No permanent entries file found. Permanent entry load skipped.");
		}
		else
		{
			Hashtable entriesToLoad;
			using (Stream stream = File.OpenRead(PermanentEntriesFilePath))
			{
				if (PerfromPermanentEntryEncryption)
				{
					using (DESCryptoServiceProvider desCrypto = new DESCryptoServiceProvider())
					{
						desCrypto.Key = _permanentEntryCryptoKey;
						desCrypto.IV = _permanentEntryCryptoIV;
						using (CryptoStream cryptoStream = new CryptoStream(stream, desCrypto.CreateDecryptor(), CryptoStreamMode.Read))
						{
							using (MemoryStream memStream = new MemoryStream())
							{
								// Reads the whole decrypted plaintext into memory in 4096-byte
								// chunks; the position is reset to 0 afterwards because
								// Deserialize reads from the current position, which the writes
								// leave at the end.
								byte[] buffer = new byte[4096];
								int read;
								while ((read = cryptoStream.Read(buffer, 0, buffer.Length)) > 0)
								{
									memStream.Write(buffer, 0, read);
								}
								memStream.Position = 0;

								BinaryFormatter decryptedBinaryFormatter = new BinaryFormatter();
								decryptedBinaryFormatter.Binder = new PermanentEntriesBinder();
								entriesToLoad = decryptedBinaryFormatter.Deserialize(memStream) as Hashtable;
							}
						}
					}
				}
				else
				{
					BinaryFormatter permArchiver = new BinaryFormatter();
					permArchiver.Binder = new PermanentEntriesBinder();
					entriesToLoad = permArchiver.Deserialize(stream) as Hashtable;
				}

				if (entriesToLoad.ContainsKey(PermanentEntryIntKey))
				{
					_permanentIntEntries = entriesToLoad[PermanentEntryIntKey] as Hashtable;
				}

				if (entriesToLoad.ContainsKey(PermanentEntryFloatKey))
				{
					_permanentFloatEntries = entriesToLoad[PermanentEntryFloatKey] as Hashtable;
				}

				if (entriesToLoad.ContainsKey(PermanentEntryStringKey))
				{
					_permanentStringEntries = entriesToLoad[PermanentEntryStringKey] as Hashtable;
				}
			}
		}

		if (_logPermanentEntries)
		{
			LogPermanentEntries("LoadPermanentEntries");
		}
	}

	/// <summary>
	/// UTF-8 bytes go through MD5 to give 16 bytes; BitConverter writes them as dash-separated hex,
	/// and removing the dashes and lowering the case gives 32 lowercase hex digits.
	/// </summary>
	public static string ComputeMD5String(string data)
	{
		string hash = string.Empty;
		using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
		{
			byte[] bytes = Encoding.UTF8.GetBytes(data);
			byte[] hashBytes = md5.ComputeHash(bytes);
			hash = BitConverter.ToString(hashBytes).Replace("-", string.Empty).PadLeft(32, '0').ToLower();
		}

		return hash;
	}

	/// <summary>
	/// Random.Range with int arguments excludes the maximum, so the salt index is always a valid
	/// index. The index is stored so CheckEncryption can build the same string again. For key
	/// "Coins", int 5, the input is "Coins_int_" + PrivateKey + _deviceIdKey + "_" + salt + "_5".
	/// </summary>
	public static void SaveEncryption(string key, string type, string value)
	{
		int keyIndex = UnityEngine.Random.Range(0, _encryptionKeys.Length);
		EncPlayerPrefs.SetString(key + "_data", ComputeMD5String(key + "_" + type + "_" + PrivateKey + _deviceIdKey + "_" + _encryptionKeys[keyIndex] + "_" + value));
		EncPlayerPrefs.SetInt(key + "_count", keyIndex);
	}

	/// <summary>
	/// Returns false when either companion key is missing or the stored index is out of range
	/// (which also logs an error). Otherwise it rebuilds the digest string exactly as
	/// SaveEncryption does and compares the two.
	/// </summary>
	public static bool CheckEncryption(string key, string type, string value)
	{
		bool pass = false;

		if (EncPlayerPrefs.HasKey(key + "_count") && EncPlayerPrefs.HasKey(key + "_data"))
		{
			int count = EncPlayerPrefs.GetInt(key + "_count");
			if (count >= 0 && count < _encryptionKeys.Length)
			{
				pass = EncPlayerPrefs.GetString(key + "_data") == ComputeMD5String(key + "_" + type + "_" + PrivateKey + _deviceIdKey + "_" + _encryptionKeys[count] + "_" + value);
			}
			else
			{
				Debug.LogError("Invalid count value encountered. Key: " + key + " Index: " + count);
			}
		}

		return pass;
	}

	// all of these deletes have to remove from the hashtables instead of the file directly
	private static void DeletePermanentKey(string key)
	{
		_permanentFloatEntries.Remove(key);
		_permanentIntEntries.Remove(key);
		_permanentStringEntries.Remove(key);
	}

	// Meant to be called after ClearAllExcept permanent to save string, int, and float
	private static void RestorePermanentKeys()
	{
		string key = string.Empty;
		foreach (DictionaryEntry d in _permanentFloatEntries)
		{
			// Unboxing needs the stored object to be exactly a boxed float, which is what SetFloat
			// and a loaded file put there.
			float value = (float)d.Value;
			key = d.Key.ToString();
			EncPlayerPrefs.SetFloat(key, value);
			SaveEncryption(key, FloatEncryptionType, Mathf.Floor(value * 1000f).ToString());
		}
		foreach (DictionaryEntry i in _permanentIntEntries)
		{
			int value = (int)i.Value;
			key = i.Key.ToString();
			EncPlayerPrefs.SetInt(key, value);
			SaveEncryption(key, IntEncryptionType, value.ToString());
		}
		foreach (DictionaryEntry s in _permanentStringEntries)
		{
			string value = s.Value.ToString();
			key = s.Key.ToString();
			EncPlayerPrefs.SetString(key, value);
			SaveEncryption(key, StringEncryptionType, value);
		}

		Save();
	}


	// Delete our private hashtable
	private static void DeleteAllPermanentKey()
	{
		_permanentFloatEntries.Clear();
		_permanentIntEntries.Clear();
		_permanentStringEntries.Clear();
	}

	/// <summary>
	/// Wraps the three tables in one outer hashtable under the section names that
	/// LoadPermanentEntries looks for. It serializes that hashtable to memory and writes the
	/// encrypted bytes to the temporary file.
	/// </summary>
	private static void SavePermanentKeysList()
	{
		if (_logPermanentEntries)
		{
			LogPermanentEntries("SavePermanentKeysList");
		}

		Hashtable hashedEntries = new Hashtable
		{
			{PermanentEntryIntKey, _permanentIntEntries},
			{PermanentEntryFloatKey, _permanentFloatEntries},
			{PermanentEntryStringKey, _permanentStringEntries}
		};

		using (Stream stream = File.Create(TempPermanentEntriesFilePath))
		{
			if (PerfromPermanentEntryEncryption)
			{
				using (DESCryptoServiceProvider desCrypto = new DESCryptoServiceProvider())
				{
					desCrypto.Key = _permanentEntryCryptoKey;
					desCrypto.IV = _permanentEntryCryptoIV;
					using (CryptoStream cryptoStream = new CryptoStream(stream, desCrypto.CreateEncryptor(), CryptoStreamMode.Write))
					{
						using (MemoryStream memStream = new MemoryStream())
						{
							BinaryFormatter bf = new BinaryFormatter();
							bf.Serialize(memStream, hashedEntries);

							byte[] unencryptedBytes = memStream.ToArray();

							cryptoStream.Write(unencryptedBytes, 0, unencryptedBytes.Length);
							// Writes the final padded DES block; without it the file would be
							// truncated and decryption on load would fail.
							cryptoStream.FlushFinalBlock();
						}
					}
				}
			}
			else
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(stream, hashedEntries);
			}
		}

		// Simple and quick method for instruction atomicity
		// Ensures we won't wipe out all permanent entries upon exception
		if (File.Exists(PermanentEntriesFilePath))
		{
			File.Delete(PermanentEntriesFilePath);
		}

		File.Move(TempPermanentEntriesFilePath, PermanentEntriesFilePath);
		File.Delete(TempPermanentEntriesFilePath);
	}

	/// <summary>
	/// The copy into the permanent table reaches disk only on the next Save.
	/// </summary>
	public static void SetInt(string key, int value)
	{
		EncPlayerPrefs.SetInt(key, value);
		SaveEncryption(key, IntEncryptionType, value.ToString());

		if (key.StartsWith(PermanentKeyPrefix, StringComparison.CurrentCultureIgnoreCase))
		{
			_permanentIntEntries[key] = value;
		}
	}

	public static void SetFloat(string key, float value)
	{
		EncPlayerPrefs.SetFloat(key, value);
		// Only Floor(value * 1000) goes into the digest, so the check covers three decimal places:
		// 2.5f is checked as "2500".
		SaveEncryption(key, FloatEncryptionType, Mathf.Floor(value * 1000f).ToString());

		if (key.StartsWith(PermanentKeyPrefix, StringComparison.CurrentCultureIgnoreCase))
		{
			_permanentFloatEntries[key] = value;
		}
	}

	public static void SetString(string key, string value)
	{
		EncPlayerPrefs.SetString(key, value);
		SaveEncryption(key, StringEncryptionType, value);

		if (key.StartsWith(PermanentKeyPrefix, StringComparison.CurrentCultureIgnoreCase))
		{
			_permanentStringEntries[key] = value;
		}
	}

	public static int GetInt(string key)
	{
		return GetInt(key, 0);
	}

	public static float GetFloat(string key)
	{
		return GetFloat(key, 0.0f);
	}

	public static string GetString(string key)
	{
		return GetString(key, string.Empty);
	}

	/// <summary>
	/// A missing key gives the default. A key that is present but fails the digest check is logged
	/// and also gives the default, even if the stored value looks valid.
	/// </summary>
	public static int GetInt(string key, int defaultValue)
	{
		int result = defaultValue;
		if (EncPlayerPrefs.HasKey(key))
		{
			result = EncPlayerPrefs.GetInt(key);
			if (!CheckEncryption(key, IntEncryptionType, result.ToString()))
			{
				Debug.Log("Int encryption validation failed! Returning default value. Key: " + key);
				result = defaultValue;
			}
		}

		return result;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		float result = defaultValue;
		if (EncPlayerPrefs.HasKey(key))
		{
			result = EncPlayerPrefs.GetFloat(key);
			// This expression must stay identical to the one in SetFloat and RestorePermanentKeys,
			// or every float fails validation.
			if (!CheckEncryption(key, FloatEncryptionType, Mathf.Floor(result * 1000.0f).ToString()))
			{
				Debug.Log("Float encryption validation failed! Returning default value. Key: " + key);
				result = defaultValue;
			}
		}

		return result;
	}

	public static string GetString(string key, string defaultValue)
	{
		string result = defaultValue;
		if (EncPlayerPrefs.HasKey(key))
		{
			result = EncPlayerPrefs.GetString(key);

			if (!CheckEncryption(key, StringEncryptionType, result))
			{
				Debug.Log("String encryption validation failed! Returning default value. Key: " + key);
				result = defaultValue;
			}
		}

		return result;
	}

	/// <summary>
	/// Checks only the value key, not the digest, so this can be true while GetInt, GetFloat or
	/// GetString still returns the default.
	/// </summary>
	public static bool HasKey(string key)
	{
		return EncPlayerPrefs.HasKey(key);
	}

	/// <summary>
	/// Removes the value, its digest and its salt index, and removes the permanent copy from
	/// memory; the file changes on the next Save.
	/// </summary>
	public static void DeleteKey(string key)
	{
		EncPlayerPrefs.DeleteKey(key);
		EncPlayerPrefs.DeleteKey(key + "_data");
		EncPlayerPrefs.DeleteKey(key + "_count");

		DeletePermanentKey(key);
	}

	/// <summary>
	/// The wipe has to come first, because RestorePermanentKeys writes the copied entries back
	/// afterwards from the in-memory tables.
	/// </summary>
	public static void DeleteAllExceptPermanentKeys()
	{
		EncPlayerPrefs.DeleteAll();
		RestorePermanentKeys();
	}

	public static void DeleteAll()
	{
		EncPlayerPrefs.DeleteAll();
		DeleteAllPermanentKey();
	}

	/// <summary>
	/// Saves EncPlayerPrefs first and then rewrites the permanent file; any exception from the file
	/// write reaches the caller.
	/// </summary>
	public static void Save()
	{
		EncPlayerPrefs.Save();

		SavePermanentKeysList();
	}

	private static void LogPermanentEntries(string location)
	{
		foreach (DictionaryEntry d in _permanentFloatEntries)
		{
			Debug.Log(string.Concat(location, " Float - Key: ", d.Key.ToString(), " Value ", (float)d.Value));
		}

		foreach (DictionaryEntry d in _permanentIntEntries)
		{
			Debug.Log(string.Concat(location, " Int - Key: ", d.Key.ToString(), " Value ", (int)d.Value));
		}

		foreach (DictionaryEntry d in _permanentStringEntries)
		{
			Debug.Log(string.Concat(location, " String - Key: ", d.Key.ToString(), " Value ", d.Value.ToString()));
		}
	}
}
