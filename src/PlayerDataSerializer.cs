/*
 * Keeps one cached PlayerData for the process and persists it as RC2-encrypted XML in a file under
 * Unity's persistent data path. GetPlayerData loads on the first call. If loading yields nothing,
 * it starts fresh data and saves it at once; if the stored version is 1, it upgrades and saves.
 * Serialize and Deserialize both go through the generic encrypt and decrypt helpers, which must
 * use matching key and IV bytes.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.IO;
 
public class PlayerDataSerializer {
	/// <summary>
	/// Null until the first GetPlayerData call; Serialize does nothing before then.
	/// </summary>
	private static PlayerData playerData = null;
	
	public static PlayerData GetPlayerData() {
		if(playerData == null)
		{
			playerData = Deserialize();
			if(playerData == null)
			{
				playerData = new PlayerData();
				Serialize();
			}
			else
			{
				if(playerData.version == 1) {
					playerData.Upgrade();
					Serialize();
				}
			}
		}
		return playerData;
	}
	
	public static void Serialize() {
		if(playerData == null)
			return;
	    string path = Path.Combine(Application.persistentDataPath, "pd.sq3");
    	EncryptAndSerialize<PlayerData>(path, playerData, "CHANGEME");
    	System.GC.Collect();
	}
 
	public static PlayerData Deserialize() {
	    string path = Path.Combine(Application.persistentDataPath, "pd.sq3");
	    
	    // A missing file gives null, which GetPlayerData answers by creating and saving new data.
	    if(!File.Exists(path))
	    	return null;
	    
	    return DecryptAndDeserialize<PlayerData>(path, "CHANGEME");
	 }
	 
	public static void EncryptAndSerialize<T>(string filename, T obj, string encryptionKey) 
	{
	    RC2CryptoServiceProvider provider = new RC2CryptoServiceProvider();
	    // 64 bits gives an 8-byte key. The second argument below becomes the IV, so encryptionKey
	    // must encode to exactly 8 ASCII bytes, RC2's block size.
	    provider.KeySize = 64;
	    ICryptoTransform encrypt = provider.CreateEncryptor(System.Text.Encoding.ASCII.GetBytes("Credits-"), 
	        System.Text.Encoding.ASCII.GetBytes(encryptionKey));
	    // FileMode.Create truncates any earlier save; disposing the CryptoStream writes the final
	    // padded block before the file closes.
	    using (FileStream fileStream = File.Open(filename, FileMode.Create)) {
	        using (CryptoStream cryptoStream = new CryptoStream(fileStream, encrypt, CryptoStreamMode.Write)) {
	            XmlSerializer serializer = new XmlSerializer(typeof(T));
	            serializer.Serialize(cryptoStream, obj);
	        } 
	    } 
	} 
	
	public static T DecryptAndDeserialize<T>(string filename, string encryptionKey) {
		try
		{
	    	RC2CryptoServiceProvider provider = new RC2CryptoServiceProvider(); 
	        provider.KeySize = 64; 
	        ICryptoTransform decrypt = provider.CreateDecryptor(System.Text.Encoding.ASCII.GetBytes("Credits-"), 
	            System.Text.Encoding.ASCII.GetBytes(encryptionKey));
	        using (FileStream fileStream = File.Open(filename, FileMode.Open)) {
	            using (CryptoStream cryptoStream = new CryptoStream(fileStream, decrypt, CryptoStreamMode.Read)) {
	                return (T) new XmlSerializer(typeof(T)).Deserialize(cryptoStream);
	            }
	        }
		}
		catch(Exception e) when (!(e is IOException)) { } //Malformed meaning nothing exists; a file that can't be read now is not replaced
		// default(T) is null for PlayerData, which GetPlayerData treats the same as a missing
		// file.
		return default(T);
	    
	} 
}
