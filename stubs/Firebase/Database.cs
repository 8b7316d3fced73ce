// Stand-in for the Firebase Realtime Database: the tree lives in this process's memory (maps of named children,
// leaves long / double / string / bool). Reads and transactions complete at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        readonly Dictionary<string, object> root = new Dictionary<string, object>();
        public DatabaseReference RootReference => new DatabaseReference(this, new string[0]);

        internal object Read(string[] path)
        {
            lock (root)
            {
                object node = root;
                foreach (string key in path)
                    if (!(node is Dictionary<string, object> map) || !map.TryGetValue(key, out node)) return null;
                return Copy(node);
            }
        }

        internal void Write(string[] path, object value)
        {
            lock (root)
            {
                value = Copy(value);
                if (path.Length == 0) { root.Clear(); if (value is Dictionary<string, object> all) foreach (var kv in all) root[kv.Key] = kv.Value; return; }
                var chain = new List<Dictionary<string, object>> { root };
                for (int i = 0; i < path.Length - 1; i++)
                {
                    if (!(chain[i].TryGetValue(path[i], out object next) && next is Dictionary<string, object> map))
                        chain[i][path[i]] = map = new Dictionary<string, object>();
                    chain.Add(map);
                }
                if (value == null) chain[path.Length - 1].Remove(path[path.Length - 1]);
                else chain[path.Length - 1][path[path.Length - 1]] = value;
                // An empty node does not exist: drop emptied parents.
                for (int i = path.Length - 1; i > 0 && chain[i].Count == 0; i--) chain[i - 1].Remove(path[i - 1]);
            }
        }

        // A detached copy in the tree's own shapes; empty maps and null children vanish.
        internal static object Copy(object value)
        {
            switch (value)
            {
                case null: return null;
                case string _: case bool _: return value;
                case int _: case long _: case short _: case byte _: case uint _: case sbyte _: case ushort _: return Convert.ToInt64(value);
                case float _: case double _: case decimal _: return Convert.ToDouble(value);
                case IDictionary map:
                    var copy = new Dictionary<string, object>();
                    foreach (DictionaryEntry kv in map) { object v = Copy(kv.Value); if (v != null) copy[kv.Key.ToString()] = v; }
                    return copy.Count == 0 ? null : copy;
                // A list stays a list, so a child under it by index reads null; Firebase keeps
                // arrays as maps keyed "0", "1" and so on.
                case IEnumerable list:
                    var items = list.Cast<object>().Select(Copy).ToList();
                    return items.Count == 0 ? null : items;
                default: return value.ToString();
            }
        }
    }

    public class DatabaseReference
    {
        readonly FirebaseDatabase db;
        readonly string[] path;
        internal DatabaseReference(FirebaseDatabase db, string[] path) { this.db = db; this.path = path; }

        /// <summary>
        /// Keys are not checked here; Firebase throws on '.', '#', '$', '[' or ']' in a path.
        /// </summary>
        public DatabaseReference Child(string pathString) =>
            new DatabaseReference(db, path.Concat(pathString.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)).ToArray());

        public Task<DataSnapshot> GetValueAsync() => Task.FromResult(new DataSnapshot(db.Read(path)));

        // Runs the handler on the current value; an aborted transaction fails its task and writes nothing.
        public Task<DataSnapshot> RunTransaction(Func<MutableData, TransactionResult> transaction)
        {
            lock (db)
            {
                // The handler runs once, on the stored value; Firebase may first call it with its
                // cached value, often null, and run it again when the server's value differs.
                var data = new MutableData { Value = db.Read(path) };
                TransactionResult result;
                try { result = transaction(data); }
                catch (Exception e) { return Task.FromException<DataSnapshot>(e); }
                if (result.data == null) return Task.FromException<DataSnapshot>(new InvalidOperationException("Transaction aborted"));
                db.Write(path, result.data.Value);
                return Task.FromResult(new DataSnapshot(db.Read(path)));
            }
        }
    }

    public class DataSnapshot
    {
        internal DataSnapshot(object value) { Value = value; }
        public object Value { get; }
    }

    public class MutableData
    {
        public object Value { get; set; }
        public long ChildrenCount => Value is ICollection c && !(Value is string) ? c.Count : 0;
    }

    public class TransactionResult
    {
        internal MutableData data;
        public static TransactionResult Success(MutableData resultData) => new TransactionResult { data = resultData };
        public static TransactionResult Abort() => new TransactionResult();
    }
}
