// Stand-in for Save Game Free (BayatGames.SaveGameFree): writes each value as JSON to a file
// named by its identifier under Application.persistentDataPath, so that it survives a restart,
// and reads it back.
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        public static void Save<T>(string identifier, T obj)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, identifier), JsonSerializer.Serialize(obj));
        }

        /// <summary>The default of T when nothing was saved under the identifier.</summary>
        public static T Load<T>(string identifier)
        {
            string path = Path.Combine(Application.persistentDataPath, identifier);
            return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path)) : default;
        }
    }
}
