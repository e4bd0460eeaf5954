using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameCore
{
    /// <summary>
    /// Balance books from the cloud. A book is a JSON object of sheets, each an array of rows:
    /// { "sheet": [ { "column": value, ... } ] }. Load keeps the fetched book in a file under
    /// Application.persistentDataPath, so the last good copy serves while the cloud is down.
    /// </summary>
    public static class GoogleSheet
    {
        /// <summary>
        /// Address of a book, {0} is the book id. Empty means the cloud can't be reached.
        /// </summary>
        public static string url = Environment.GetEnvironmentVariable("GOOGLE_SHEET_URL");

        private static event Action<string, bool> onLoad;

        private static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        // Parsed books by file path, so a changed persistentDataPath reads its own files.
        private static Dictionary<string, JObject> books = new Dictionary<string, JObject>();

        public static void AddOnLoadListener(Action<string, bool> listener)
        {
            onLoad += listener;
        }

        public static void RemoveOnLoadListener(Action<string, bool> listener)
        {
            onLoad -= listener;
        }

        /// <summary>
        /// Fetches the book and keeps it in its file. Listeners hear (bookId, true) when it came
        /// from the cloud and (bookId, false) when it didn't; then the kept file serves ReadSheet.
        /// </summary>
        public static void Load(string bookId)
        {
            string path = BookPath(bookId);
            bool success = false;
            if (string.IsNullOrEmpty(url))
            {
                Debug.Log("Облако недоступно: адрес не задан");
            }
            else
            {
                try
                {
                    string text = client.GetStringAsync(string.Format(url, bookId)).GetAwaiter().GetResult();
                    JObject book = JObject.Parse(text);
                    File.WriteAllText(path, text);
                    books[path] = book;
                    success = true;
                    Debug.Log("Книга " + bookId + " загружена из облака");
                }
                catch (Exception e)
                {
                    Debug.Log("Облако недоступно: " + e.Message);
                }
            }
            if (!success)
            {
                // The file kept earlier is read again on the next ReadSheet.
                books.Remove(path);
            }
            onLoad?.Invoke(bookId, success);
        }

        /// <summary>
        /// The sheet's rows, mapped to T by column name; null when there is no such book or sheet.
        /// </summary>
        public static T[] ReadSheet<T>(string bookId, string sheet)
        {
            string path = BookPath(bookId);
            JObject book;
            if (!books.TryGetValue(path, out book))
            {
                if (!File.Exists(path))
                {
                    return null;
                }
                book = JObject.Parse(File.ReadAllText(path));
                books[path] = book;
            }
            JArray rows = book[sheet] as JArray;
            if (rows == null)
            {
                return null;
            }
            return rows.ToObject<T[]>();
        }

        private static string BookPath(string bookId)
        {
            return Path.Combine(Application.persistentDataPath, bookId + ".json");
        }
    }
}
