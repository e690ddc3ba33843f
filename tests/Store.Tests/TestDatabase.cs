[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Store.Tests {
    using System;
    using System.Data.SQLite;
    using System.IO;
    using System.Runtime.InteropServices;
    using Xunit;

    /// <summary>
    /// A test that needs the database: skipped where the native SQLite library does not exist.
    /// </summary>
    public sealed class DatabaseFactAttribute : FactAttribute {
        public DatabaseFactAttribute() {
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                this.Skip = "The native SQLite library is built for x86_64 only.";
        }
    }

    /// <summary>
    /// Gives each test an empty database made from the shipped schema, found through |DataDirectory|.
    /// </summary>
    public abstract class TestDatabase : IDisposable {
        private readonly string directory = Path.Combine(Path.GetTempPath(), "store-tests-" + Guid.NewGuid().ToString("N"));

        protected TestDatabase() {
            Directory.CreateDirectory(this.directory);
            AppDomain.CurrentDomain.SetData("DataDirectory", this.directory);
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                return;
            using (var connection = new SQLiteConnection("data source=" + Path.Combine(this.directory, "Store.sqlite"))) {
                connection.Open();
                using (var command = connection.CreateCommand()) {
                    command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StoreEntityModel.edmx.sql"));
                    command.ExecuteNonQuery();
                }
            }
        }

        public void Dispose() {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(this.directory, true);
        }
    }
}
