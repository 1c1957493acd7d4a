using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using Assets.Code.Model;
using Assets.Code.Model.Characters;
using Assets.Code.Model.Cards;

public static class Tools
{
	/// <summary>
	/// Change layer name on object and it's children.
	/// </summary>
	/// <param name="trans">Transform.</param>
	/// <param name="layerName">Layer name.</param>
	public static void ChangeLayerName(Transform trans, string layerName)
	{
		trans.gameObject.layer = LayerMask.NameToLayer(layerName);

		// The change recurses into every descendant, not just direct children.
		foreach (Transform child in trans)
		{
			ChangeLayerName(child, layerName);
		}
	}

	public static List<Card> GetCardsFromPlayersDictionary(Dictionary<Player, List<Card>>playersCards, Player player)
	{
		// Players are matched by Index, not by key equality, so another Player instance with the
		// same Index still finds its list. Returns null when nothing matches.
		foreach (Player keyPlayer in playersCards.Keys)
			if (keyPlayer.Index == player.Index)
				return playersCards[keyPlayer];
		return null;
	}

	/// <summary>
	/// Mod a specified x and m.
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="m">The m coordinate.</param>
	public static int Mod(int x, int m)
	{
		// C# % keeps the sign of x, so the result is shifted into [0, m). Mod(-1, 4): -1 % 4 = -1,
		// giving 3. m must not be zero.
		int r = x % m;
		return r < 0 ? r + m : r;
	}

    /// <summary>
    /// Compare Vector3 : without the required precision of vector3.equals()
    /// </summary>
    /// <returns>true if equals at epsilon</returns>
    public static bool AreVectors3Equals(Vector3 vector1, Vector3 vector2)
    {
        // The squared distance is compared with Mathf.Epsilon, the smallest positive float. Only
        // differences whose squared length is about zero count as equal.
        return Vector3.SqrMagnitude(vector1 - vector2) < Mathf.Epsilon;
    }

    /// <summary>
    /// Convert a minutes duration into an human readable translated text
    /// </summary>
    /// <remarks> Use DURATION_* in localization to define different separation format</remarks>
    /// <param name="minutes"> Duration value in minutes </param>
    public static string DurationFromMinutes(int minutes)
    {
        // minutes * 60 overflows int above about 35.7 million minutes.
        return DurationFromSeconds(minutes * 60);
    }

    /// <summary>
    /// Convert a seconds duration into an human readable translated text
    /// </summary>
    /// <remarks>
    /// Gap of one year = ~365j
    /// Gap of one month = ~28j
    /// Gap of one week = ~7j
    /// Gap of one day = 24h
    /// Gap of one hour = 60m
    /// Gap of one minut = 60s
    /// </remarks>
    /// <example> Durations from 2 seconds to 9 days</example>
    /// <example> 2 => 2 seconds</example>
    /// <example> 60 => 1 minute</example>
    /// <example> 3600 => 1 hour</example>
    /// <example> 7200 => 2 hours</example>
    /// <example> 172800 => 2 days</example>
    public static string DurationFromSeconds(int seconds)
    {
        TimeSpan time = TimeSpan.FromSeconds(seconds);
        string durationKey = string.Empty;
        int durationCount = 0;

        // Use DURATION_* keys to change the separation format
        if ((int)time.TotalDays >= (int)TimeSpan.FromDays(365).TotalDays)
        {
            durationKey = "Script/DURATION_YEAR";
            durationCount = (int)(time.TotalDays / (int)TimeSpan.FromDays(365).TotalDays);
        }
        else if ((int)time.TotalDays >= (int)TimeSpan.FromDays(28).TotalDays)
        {
            durationKey = "Script/DURATION_MONTH";
            durationCount = (int)(time.TotalDays / (int)TimeSpan.FromDays(28).TotalDays);
        }
        else if ((int)time.TotalDays >= (int)TimeSpan.FromDays(7).TotalDays)
        {
            durationKey = "Script/DURATION_WEEK";
            durationCount = (int)(time.TotalDays / (int)TimeSpan.FromDays(7).TotalDays);
        }
        else if ((int)time.TotalDays > 0)
        {
            durationKey = "Script/DURATION_DAY";
            durationCount = (int)time.TotalDays;
        }
        else if ((int)time.TotalHours > 0)
        {
            durationKey = "Script/DURATION_HOUR";
            durationCount = (int)time.TotalHours;
        }
        else if ((int)time.TotalMinutes > 0)
        {
            durationKey = "Script/DURATION_MINUTE";
            durationCount = (int)time.TotalMinutes;
        }
        else
        {
            // Force seconds to be at least 1 to avoid display "0 second"
            durationKey = "Script/DURATION_SECOND";
            // Negative input falls through every branch to here and also shows 1.
            durationCount = (int)Math.Max(1, time.TotalSeconds);
        }

        // The translated text for each key must contain the DURATION parameter for the count to
        // appear.
        string duration = I2.Loc.LocalizationManager.GetTranslation(durationKey);

        // DURATION is the key used in the localization to get the translated value
        var durationParameter = new Dictionary<string, object>();
        durationParameter.Add("DURATION", durationCount.ToString());

        // Replace localized DURATION with duration count
        I2.Loc.LocalizationManager.ApplyLocalizationParams(ref duration, durationParameter);

        return duration;
    }

    /// <summary>
    /// Return true if the scene is loaded
    /// </summary>
    /// <param name="sceneName">The name of the scene</param>
    public static bool IsSceneLoaded(string sceneName)
	{
		for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++)
		{
			if (UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name == sceneName)
				return true;
		}
		return false;
	}

	/// <summary>
	/// If scene not loaded, load it
	/// </summary>
	/// <param name="sceneName">The name of the loaded scene</param>
	public static void LoadSceneIfNotLoaded(string sceneName)
	{
		if (!IsSceneLoaded(sceneName))
			UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive);
	}

	/// <summary>
	///  Method to get localized string with specific parameters
	/// </summary>
	/// <param name="message">A message.</param>
	/// <param name="parameters">The parameters (couple key => value</param>
	public static string GetLocalizedString(string message, params string[] parameters)
	{
		Dictionary<string, object> localizationParameters = new Dictionary<string, object>();
		// Parameters are read as key, value pairs. An odd trailing item is ignored, and a
		// duplicate key throws from Dictionary.Add.
		for (int i = 0; i < parameters.Length / 2; i++)
			localizationParameters.Add(parameters[i * 2], parameters[i * 2 + 1]);
		I2.Loc.LocalizationManager.ApplyLocalizationParams(ref message, localizationParameters);
		return message;
	}

	/// <summary>
	/// Sets the player role guessed for the local player
	/// </summary>
	/// <param name="localPlayerIndex"></param>
	/// <param name="targetPlayerIndex"></param>
	/// <param name="countPlayers"></param>
	/// <param name="guessedPlayerRole"></param>
	/// <param name="encryptedAllGuessedPlayerRoles"></param>
	/// <returns></returns>
	public static byte[] SetPlayerRoleGuessed(int localPlayerIndex, int targetPlayerIndex, int countPlayers, PlayerRole guessedPlayerRole, byte[] encryptedAllGuessedPlayerRoles)
	{
		// The flat array has one row per guessing player and one column per target, both 1-based.
		// With 4 players, local 2 and target 3, the index is 1 * 4 + 2 = 6. The array needs
		// countPlayers² bytes.
		int index = (localPlayerIndex - 1) * countPlayers + targetPlayerIndex - 1;
		// There is no null or empty check here, unlike GetPlayerRoleGuessed. The input must
		// already be an encrypted array.
		byte[] allGuessedPlayerRoles = DecryptAllGuessedPlayerRoles(encryptedAllGuessedPlayerRoles);
		allGuessedPlayerRoles[index] = (byte)guessedPlayerRole;
		return EncryptAllGuessedPlayerRoles(allGuessedPlayerRoles);
	}

	/// <summary>
	/// Encrypts the allGuessedPlayerRoles array
	/// </summary>
	/// <param name="allGuessedPlayerRoles"></param>
	/// <returns></returns>
	public static byte[] EncryptAllGuessedPlayerRoles(byte[] allGuessedPlayerRoles)
	{
		using (Aes encrypt = Aes.Create())
		{
			byte[] key = new byte[16] { (byte)'K', (byte)'E', (byte)'Y', (byte)'_', (byte)'P', (byte)'L', (byte)'A', (byte)'C', (byte)'E', (byte)'H', (byte)'O', (byte)'L', (byte)'D', (byte)'E', (byte)'R', (byte)'_' };
			// A new random IV is made on each call, so the same roles encrypt to different bytes
			// every time.
			encrypt.GenerateIV();
			byte[] iv = encrypt.IV;
			using (ICryptoTransform encryptor = encrypt.CreateEncryptor(key, iv))
			using (MemoryStream msEncrypt = new MemoryStream())
			{
				using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
				using (BinaryWriter swEncrypt = new BinaryWriter(csEncrypt))
				{
					csEncrypt.Write(iv, 0, iv.Length);
					swEncrypt.Write(allGuessedPlayerRoles, 0, allGuessedPlayerRoles.Length);
					// Pads and writes the last block. ToArray runs after the writers are disposed,
					// so it returns the complete output.
					csEncrypt.FlushFinalBlock();
				}
				return msEncrypt.ToArray();
			}
		}
	}

	/// <summary>
	/// Decrypts the encryptedAllGuessedPlayerRoles array
	/// </summary>
	/// <param name="encryptedAllGuessedPlayerRoles"></param>
	/// <returns></returns>
	public static byte[] DecryptAllGuessedPlayerRoles(byte[] encryptedAllGuessedPlayerRoles)
	{
		byte[] key = new byte[16] { (byte)'K', (byte)'E', (byte)'Y', (byte)'_', (byte)'P', (byte)'L', (byte)'A', (byte)'C', (byte)'E', (byte)'H', (byte)'O', (byte)'L', (byte)'D', (byte)'E', (byte)'R', (byte)'_' };
		using (Aes aesAlg = Aes.Create())
		using (var decrypt = new AesCryptoServiceProvider())
		{
			decrypt.Key = key;
			using (MemoryStream msDecrypt = new MemoryStream(encryptedAllGuessedPlayerRoles))
			{
				byte[] iv = new byte[16];
				// The first 16 bytes of the input are used as the IV.
				msDecrypt.Read(iv, 0, 16);
				decrypt.IV = iv;
				using (ICryptoTransform decryptor = decrypt.CreateDecryptor())
				using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
				using (BinaryReader srDecrypt = new BinaryReader(csDecrypt))
					return srDecrypt.ReadBytes(encryptedAllGuessedPlayerRoles.Length - 16);
			}
		}
	}

	/// <summary>
	/// Return the dictionary of guessed PlayerRoles for all players
	/// </summary>
	/// <param name="players">A list of players.</param>
	/// <param name="encryptedAllGuessedPlayerRoles">The encrypted all guessed player roles.</param>
	public static Dictionary<int, PlayerRole> GetPlayerRoleGuessed(List<Player> players, byte[] encryptedAllGuessedPlayerRoles)
	{
		Dictionary<int, PlayerRole> playerRoleGuessed = new Dictionary<int, PlayerRole>();

		// If the array was not initialized, everyone's role is Unknown
		if (encryptedAllGuessedPlayerRoles == null || encryptedAllGuessedPlayerRoles.Length == 0)
		{
			players.ForEach(p => playerRoleGuessed.Add(p.Index, PlayerRole.Unknown));
			return playerRoleGuessed;
		}

		byte[] allGuessedPlayerRoles = DecryptAllGuessedPlayerRoles(encryptedAllGuessedPlayerRoles);
		// localPlayer is used only for roles that are not public. Public roles report the player's
		// actual role, not a guess.
		Player localPlayer = players.Find(p => p.IsLocalPlayer);
		foreach (var player in players)
		{
			if (player.IsRolePublic())
				playerRoleGuessed.Add(player.Index, player.Role);
			else
			{
				// Get player status depending on the index of the player who guessed
				int index = (localPlayer.Index - 1) * players.Count + player.Index - 1;
				playerRoleGuessed.Add(player.Index, (PlayerRole)allGuessedPlayerRoles[index]);
			}
		}
		return playerRoleGuessed;
	}

	/// <summary>
	/// load a json as TextAssets at a given filename
	/// </summary>
	/// <param name="fileName">The filename.</param>
	/// <param name="data">The out data that will store the generic type.</param>
	public static bool LoadJson<T>(string fileName, ref T data) where T : new()
	{
		// Load the json from local persistent data
		String savePath = Path.Combine(Application.persistentDataPath, Path.GetFileName(fileName));
		// Path.GetFileName strips directories, so files are always read from and written to
		// persistentDataPath. A missing file yields new T() and false.
		if (File.Exists(savePath))
		{
			string fileContent = string.Empty;
			// FileShare.ReadWrite allows the read while another handle has the file open for
			// writing.
			using (FileStream oFileStream = File.Open(savePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (StreamReader oStreamReader = new StreamReader(oFileStream))
			{
				fileContent = oStreamReader.ReadToEnd();
			}
			data = JsonUtility.FromJson<T>(fileContent);
			return true;
		}
		else
		{
			data = new T();
			return false;
		}
	}

	/// <summary>
	/// save a json as TextAssets to a the given filename
	/// </summary>
	/// <param name="fileName">The filename.</param>
	/// <param name="data">The data to save.</param>
	public static void SaveJson<T>(String fileName, T data)
	{
		String savePath = Path.Combine(Application.persistentDataPath, Path.GetFileName(fileName));
		var jsonData = JsonUtility.ToJson(data);
		try
		{
			// The file is overwritten, not appended. Failures are only logged, so callers cannot
			// tell whether the save happened.
			using (StreamWriter outputFile = new StreamWriter(savePath, false))
				outputFile.Write(jsonData);
		}
		catch (Exception e)
		{
			Debug.LogWarning("Exception when saving " + Path.GetFileName(fileName) + " : " + e.Message);
		}
	}
}
