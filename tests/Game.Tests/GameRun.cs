using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Databox;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A run of the game from play/ in a fresh save folder, with its log collected.</summary>
    public sealed class GameRun : IDisposable
    {
        /// <summary>
        /// Each run gets its own save folder, so saves never leak between tests.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "tea-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Log = new List<string>();
        public Session Session;

        public GameRun(string scene = "menu", Action<GameRun> setup = null)
        {
            // The log is the only sign of a refused command. Because this sink and the
            // achievements are static, tests run one at a time.
            Debug.Sink = Log.Add;
            Steamworks.SteamUserStats.Achieved.Clear();
            // The setup callback runs inside the session, before its scene starts.
            Session = new Session(Folder, scene, () => setup?.Invoke(this));
        }

        /// <summary>Runs the commands as a player types them; each must be one the screen lets the player do.</summary>
        public GameRun Do(params string[] commands)
        {
            // The assert stops at the first refused command, and later commands don't run.
            foreach (var c in commands)
            {
                var refused = Run(c);
                Assert.True(refused == null, c + ": " + refused);
            }
            return this;
        }

        /// <summary>Runs a command that the screen refuses.</summary>
        public GameRun Refused(string command)
        {
            Assert.NotNull(Run(command));
            return this;
        }

        string Run(string command)
        {
            // Only lines logged by this command count.
            int seen = Log.Count;
            Session.Execute(command);
            // These are the three forms of refusal. Null means the command was accepted.
            return Log.Skip(seen).FirstOrDefault(l => l.EndsWith(" can't be used now") || l.Contains(" is done by clicking ") || l.StartsWith("can't: "));
        }

        /// <summary>Quits and starts the program again on the same save folder.</summary>
        public GameRun Restart(string scene = "menu", Action<GameRun> setup = null)
        {
            // Reuses Folder so saves carry over, while Log and the sink stay as they are.
            Session = new Session(Folder, scene, () => setup?.Invoke(this));
            return this;
        }

        public GameObject Obj(string path) { return Session.Find(path); }
        public T Get<T>(string path) { return Obj(path).GetComponent<T>(); }
        public string Text(string path) { return Get<TMPro.TMP_Text>(path).text; }
        public DataboxObject Db(string name) { return Assets.Database(name); }
        public int Int(string db, string entry, string field) { return Db(db).GetData<IntType>(db, entry, field).Value; }
        public float Float(string db, string entry, string field) { return Db(db).GetData<FloatType>(db, entry, field).Value; }
        public bool Bool(string db, string entry, string field) { return Db(db).GetData<BoolType>(db, entry, field).Value; }
        public string Str(string db, string entry, string field) { return Db(db).GetData<StringType>(db, entry, field).Value; }

        /// <summary>No exception was thrown by the game, no data it read was missing (a write to a missing entry is only logged)
        /// and no database's load event still calls a component of a scene that is gone.</summary>
        public void Clean()
        {
            Assert.Empty(EngineLoop.Exceptions.Select(e => e.ToString()));
            // A handler fails if its target isn't a live Unity object. Destroyed objects and
            // static handlers count as null.
            Assert.DoesNotContain(Assets.Databases.Values.SelectMany(d => d.OnDatabaseLoaded?.GetInvocationList() ?? new Delegate[0]),
                h => !(h.Target as UnityEngine.Object));
            // Databox lines other than failed writes mean a read of missing data.
            Assert.DoesNotContain(Log, l => l.StartsWith("Databox") && !l.Contains(" to set "));
        }

        public void Dispose()
        {
            // Restores console output and deletes the save folder with everything in it.
            Debug.Sink = Console.WriteLine;
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
        }
    }
}
