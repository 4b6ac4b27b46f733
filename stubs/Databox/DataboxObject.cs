// Working replacement for the Databox data store (Databox.DataboxObject): tables of entries of typed fields,
// loaded from and saved to plain JSON files. LoadDatabase(name) reads the save of that name from the save
// folder (Application.persistentDataPath) when there is one, else the database of that name shipped with the
// game (the Data folder beside the program); SaveDatabase(name) writes the save folder.
// A file: { "<table>": { "<entry>": { "<field>": { "<IntType|FloatType|StringType|BoolType|ResourceType>": value } } } }
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Databox
{
    public class DataboxObject : ScriptableObject
    {
        public delegate void DataboxEvents();
        public DataboxEvents OnDatabaseLoaded;

        /// <summary>The folder of the databases shipped with the game.</summary>
        public static string ShippedFolder = Path.Combine(AppContext.BaseDirectory, "Data");

        public class DatabaseEntry
        {
            public readonly Dictionary<string, DataboxType> data = new Dictionary<string, DataboxType>();
        }

        readonly Dictionary<string, Dictionary.OrderedDictionary<string, DatabaseEntry>> tables = new Dictionary<string, Dictionary.OrderedDictionary<string, DatabaseEntry>>();

        public T GetData<T>(string tableID, string entryID, string valueID) where T : DataboxType
        {
            if (tables.TryGetValue(tableID, out var table) && table.TryGetValue(entryID, out var entry)
                && entry.data.TryGetValue(valueID, out var value) && value is T typed)
                return typed;
            Debug.Log("Databox " + name + ": no " + typeof(T).Name + " " + tableID + "/" + entryID + "/" + valueID);
            return null;
        }

        /// <summary>Sets (or adds) a field of an entry; an entry that does not exist is not made.</summary>
        public void SetData<T>(string tableID, string entryID, string valueID, T value) where T : DataboxType
        {
            if (Entries(tableID).TryGetValue(entryID, out var entry)) entry.data[valueID] = value;
            else Debug.Log("Databox " + name + ": no entry " + tableID + "/" + entryID + " to set " + valueID);
        }

        public bool EntryExists(string tableID, string entryID)
        {
            return tables.TryGetValue(tableID, out var table) && table.ContainsKey(entryID);
        }

        public bool ValueExists(string tableID, string entryID, string valueID)
        {
            return tables.TryGetValue(tableID, out var table) && table.TryGetValue(entryID, out var entry) && entry.data.ContainsKey(valueID);
        }

        /// <summary>Copies the entry fromEntryID of the table into database under newEntryID.</summary>
        public void RegisterToDatabase(DataboxObject database, string tableID, string fromEntryID, string newEntryID)
        {
            var copy = new DatabaseEntry();
            foreach (var field in Entries(tableID)[fromEntryID].data) copy.data[field.Key] = field.Value.Copy();
            database.Entries(tableID)[newEntryID] = copy;
        }

        public void RemoveEntry(string tableID, string entryID) { Entries(tableID).Remove(entryID); }

        public Dictionary.OrderedDictionary<string, DatabaseEntry> GetEntriesFromTable(string tableID) { return Entries(tableID); }

        Dictionary.OrderedDictionary<string, DatabaseEntry> Entries(string tableID)
        {
            if (!tables.TryGetValue(tableID, out var table)) tables[tableID] = table = new Dictionary.OrderedDictionary<string, DatabaseEntry>();
            return table;
        }

        public void LoadDatabase(string fileName)
        {
            string path = Path.Combine(Application.persistentDataPath, fileName + ".json");
            if (!File.Exists(path)) path = Path.Combine(ShippedFolder, fileName + ".json");
            tables.Clear();
            if (!File.Exists(path)) Debug.LogError("Databox: no database " + fileName);
            else
                foreach (var table in JsonNode.Parse(File.ReadAllText(path)).AsObject())
                    foreach (var entry in table.Value.AsObject())
                        {
                            var e = new DatabaseEntry();
                            foreach (var field in entry.Value.AsObject())
                                foreach (var typed in field.Value.AsObject())
                                    e.data[field.Key] = DataboxType.FromJson(typed.Key, typed.Value);
                            Entries(table.Key)[entry.Key] = e;
                        }
            OnDatabaseLoaded?.Invoke();
        }

        public void SaveDatabase(string fileName)
        {
            var root = new JsonObject();
            foreach (var table in tables)
            {
                var t = new JsonObject();
                foreach (var entry in table.Value)
                {
                    var e = new JsonObject();
                    foreach (var field in entry.Value.data)
                        e[field.Key] = new JsonObject { [field.Value.GetType().Name] = field.Value.ToJson() };
                    t[entry.Key] = e;
                }
                root[table.Key] = t;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName + ".json"),
                root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
