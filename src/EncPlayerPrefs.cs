/*
 * Wraps Unity's PlayerPrefs so every key is stored under its AES-encrypted, Base64 form. Values
 * are written unchanged unless doValueEncryption is set; then ints and strings are stored as
 * encrypted strings, while floats always stay plain. Each public getter, setter, HasKey and
 * DeleteKey encrypts the caller's key in the same way, so reads find what writes stored. Getters
 * without a default call the overloads with 0, 0.0f or an empty string.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System;

class EncPlayerPrefs
{
	/// <summary>
	/// Must encode to exactly 16 bytes to match the KeySize of 128 set in Encrypt and Decrypt.
	/// </summary>
	private static readonly byte[] KeyArray = Encoding.UTF8.GetBytes ("KEY_PLACEHOLDER!");

	/// <summary>
	/// When false, ints are saved with PlayerPrefs.SetInt; when true, they are saved as encrypted
	/// strings, so the setting decides which PlayerPrefs type a key holds.
	/// </summary>
	private static bool doValueEncryption = false;

	public static void SetInt(string key, int value)
	{
		if(doValueEncryption == true)
		{
			string valueStr = value.ToString();
			PlayerPrefs.SetString(Encrypt(key), Encrypt(valueStr));
		}
		else
		{
			PlayerPrefs.SetInt(Encrypt(key), value);
		}
	}
	
	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(Encrypt(key), value);
	}
	
	public static void SetString(string key, string value)
	{
		if(doValueEncryption == true)
		{
			PlayerPrefs.SetString(Encrypt(key), Encrypt(value));
		}
		else
		{
			PlayerPrefs.SetString(Encrypt(key), value);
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
	
	public static int GetInt(string key, int defaultValue)
	{
		if(doValueEncryption == true)
		{
			// Checked first so a missing key returns defaultValue without decrypting; a stored
			// value that does not parse as an int also falls back to defaultValue.
			if(HasKey(key) == true)
			{
				string valueStr = PlayerPrefs.GetString(Encrypt(key), Encrypt(defaultValue.ToString()));

				if(string.IsNullOrEmpty(valueStr) == false)
				{
					string decryptedValueStr = Decrypt(valueStr);

					int result = 0;
					bool getResult = int.TryParse(decryptedValueStr, out result);
					
					if(getResult == true)
					{
						return result;
					}
				}
			}
			return defaultValue;
		}
		else
		{
			return PlayerPrefs.GetInt(Encrypt(key), defaultValue);
		}
	}
	
	public static float GetFloat(string key, float defaultValue)
	{
		float result = PlayerPrefs.GetFloat(Encrypt(key), defaultValue);

		return result;
	}
	
	public static string GetString(string key, string defaultValue)
	{
		if (doValueEncryption == true)
		{
			// The default is passed in encrypted, so a missing key decrypts back to defaultValue;
			// a null defaultValue would throw inside Encrypt.
			string valueStr = PlayerPrefs.GetString(Encrypt(key), Encrypt(defaultValue));

			if (string.IsNullOrEmpty (valueStr) == false)
			{
				return Decrypt(valueStr);
			}
			return defaultValue;
		}
		else
		{
			return PlayerPrefs.GetString(Encrypt(key), defaultValue);
		}
	}
	
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(Encrypt(key));
	}
	
	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(Encrypt(key));
	}
	
	public static void Save()
	{
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Clears every PlayerPrefs entry, including ones not written through this class.
	/// </summary>
	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}
	
	private static string Decrypt(string value)
	{
		// Throws FormatException if the stored text is not Base64, and a CryptographicException if
		// it does not decrypt to valid padding.
		var encryptedBytes = Convert.FromBase64String (value);

		// Set up
		var rj = new RijndaelManaged();
		rj.KeySize = 128;
		rj.Key = KeyArray;
		// The key and IV never change, so a given string always encrypts to the same text; HasKey
		// and the getters depend on this to locate entries.
		rj.IV = new byte[16];
		rj.Mode = CipherMode.CBC;
		rj.Padding = PaddingMode.PKCS7;

		// Perform DeCryptography
		using (var decryptor = rj.CreateDecryptor())
		{
			var decryptedBytes = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
			return Encoding.UTF8.GetString(decryptedBytes);
		}
	}
	
	private static string Encrypt(string value)
	{
		var normalBytes = Encoding.UTF8.GetBytes (value);
		
		// Set up
		var rj = new RijndaelManaged();
		rj.KeySize = 128;
		rj.Key = KeyArray;
		rj.IV = new byte[16];
		rj.Mode = CipherMode.CBC;
		rj.Padding = PaddingMode.PKCS7;
		
		// Perform Cryptography
		using (var encryptor = rj.CreateEncryptor())
		{
			// PKCS7 always adds padding, so a 5-byte input becomes one 16-byte block (24 Base64
			// characters) and a 16-byte input becomes two blocks (44 characters).
			var encryptedBytes = encryptor.TransformFinalBlock(normalBytes, 0, normalBytes.Length);
			return Convert.ToBase64String(encryptedBytes, 0, encryptedBytes.Length);
		}
	}
}
