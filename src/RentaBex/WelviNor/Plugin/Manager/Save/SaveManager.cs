/*
 * Writes, reads, lists and deletes serialized game states under Application.persistentDataPath,
 * with every path given relative to it. Writing and listing catch failures and log warnings, while
 * a single read lets exceptions reach the caller. GetLocalGameState builds on LoadGameState and
 * returns keys in the same relative form that LoadGameState and DeleteSavedGame accept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace RentaBex.WelviNor.Plugin.Manager.Save
{
    /// <summary>
    /// Saves game states to files under Application.persistentDataPath (paths such as
    /// "RentaBex/Bang/bang_20240101_120000_v1.sav"), written with the game's protobuf model (SoldeLix).
    /// </summary>
    public static class SaveManager
    {
        /// <summary>
        /// One model shared by every save and load.
        /// </summary>
        private static readonly SoldeLix Model = new SoldeLix();

        public static void SaveGameState<T>(T gameState, string path)
        {
            string fullPath = GetFullPath(path);
            // Any failure, from creating the folder to serializing, is logged and dropped, so the
            // caller cannot tell that the save failed.
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
                // File.Create replaces an existing file at the same path.
                using (FileStream stream = File.Create(fullPath))
                {
                    Model.Serialize(stream, gameState);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("SaveManager - cannot save " + path + " : " + e.Message);
            }
        }

        /// <summary>
        /// Throws when the file is missing or cannot be deserialized; GetLocalGameState catches
        /// this for each file.
        /// </summary>
        public static T LoadGameState<T>(string path)
        {
            using (FileStream stream = File.OpenRead(GetFullPath(path)))
            {
                return (T)Model.Deserialize(stream, null, typeof(T));
            }
        }

        /// <summary>Every saved state matching the pattern (e.g. "RentaBex/Bang/bang_*.sav"), keyed by its path.</summary>
        public static Dictionary<string, T> GetLocalGameState<T>(string searchPattern)
        {
            Dictionary<string, T> gameStates = new Dictionary<string, T>();
            // For "RentaBex/Bang/bang_*.sav" the directory is "RentaBex/Bang" and the file pattern
            // is "bang_*.sav"; a pattern with no folder gives an empty directory, so the search
            // runs in persistentDataPath itself.
            string directory = Path.GetDirectoryName(searchPattern) ?? string.Empty;
            string fullDirectory = GetFullPath(directory);
            if (!Directory.Exists(fullDirectory))
            {
                // A missing folder means there are no saves, not an error.
                return gameStates;
            }

            foreach (string file in Directory.GetFiles(fullDirectory, Path.GetFileName(searchPattern)).OrderBy(f => f))
            {
                // Rebuilds the relative key, e.g. "RentaBex/Bang/bang_1.sav", which LoadGameState
                // and DeleteSavedGame take back.
                string path = directory.Length > 0 ? directory + "/" + Path.GetFileName(file) : Path.GetFileName(file);
                try
                {
                    gameStates.Add(path, LoadGameState<T>(path));
                }
                catch (Exception e)
                {
                    // An unreadable file is left out of the result instead of stopping the
                    // listing.
                    Debug.LogWarning("SaveManager - cannot read " + path + " : " + e.Message);
                }
            }
            return gameStates;
        }

        public static void DeleteSavedGame(string path)
        {
            string fullPath = GetFullPath(path);
            // Deleting a save that does not exist does nothing.
            if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
            }
        }

        private static string GetFullPath(string path)
        {
            return Path.Combine(Application.persistentDataPath, path);
        }
    }
}
