// Stand-in for the game's Android database library (com.valtano.dbhandler): the truth/dare and message
// rows, kept with SQLite (Microsoft.Data.Sqlite) in a file in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace com.valtano.dbhandler
{
    /// <summary>One stored row.</summary>
    public class ItemRow
    {
        private readonly int mSerialNo;
        private readonly string mData;
        private readonly int mIsTruthOrDare;
        private readonly int mType;

        public ItemRow(int aSerialNo, string aData, int aIsTruthOrDare, int aType)
        {
            mSerialNo = aSerialNo;
            mData = aData;
            mIsTruthOrDare = aIsTruthOrDare;
            mType = aType;
        }

        public int GetSerialNo() { return mSerialNo; }
        public string GetData() { return mData; }
        public int IsTruthOrDare() { return mIsTruthOrDare; }
        public new int GetType() { return mType; }
    }

    /// <summary>Built as (activity, name, factory, version) like Android's SQLiteOpenHelper.</summary>
    public class DatabaseHandler
    {
        private readonly string mConnection;

        public DatabaseHandler(object aActivity, string aName, object aFactory, int aVersion)
        {
            string file = Path.Combine(Application.persistentDataPath, string.IsNullOrEmpty(aName) ? "dbhandler.db" : aName);
            mConnection = new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString();
            Execute("CREATE TABLE IF NOT EXISTS items (serial_no INTEGER PRIMARY KEY AUTOINCREMENT, data TEXT NOT NULL, is_truth_or_dare INTEGER NOT NULL, type INTEGER NOT NULL)");
        }

        private object Execute(string aSql, params object[] aValues)
        {
            using (SqliteConnection connection = new SqliteConnection(mConnection))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = aSql;
                for (int i = 0; i < aValues.Length; i++)
                {
                    command.Parameters.AddWithValue("$" + i, aValues[i]);
                }
                return command.ExecuteScalar();
            }
        }

        public void insertItem1(object aActivity, string aText, int aIsTruthOrDare, int aType)
        {
            Execute("INSERT INTO items (data, is_truth_or_dare, type) VALUES ($0, $1, $2)", aText, aIsTruthOrDare, aType);
        }

        public void updateRecord(object aActivity, string aText, int aIsTruthOrDare, int aType, int aSerialNo)
        {
            Execute("UPDATE items SET data = $0, is_truth_or_dare = $1, type = $2 WHERE serial_no = $3", aText, aIsTruthOrDare, aType, aSerialNo);
        }

        /// <summary>The rows of that type and kind in serial order.</summary>
        public ItemRow[] ReadData(int aType, int aIsTruthOrDare)
        {
            List<ItemRow> rows = new List<ItemRow>();
            using (SqliteConnection connection = new SqliteConnection(mConnection))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = "SELECT serial_no, data, is_truth_or_dare, type FROM items WHERE type = $0 AND is_truth_or_dare = $1 ORDER BY serial_no";
                command.Parameters.AddWithValue("$0", aType);
                command.Parameters.AddWithValue("$1", aIsTruthOrDare);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(new ItemRow(reader.GetInt32(0), reader.GetString(1), reader.GetInt32(2), reader.GetInt32(3)));
                    }
                }
            }
            return rows.ToArray();
        }

        public int GetCount(int aType, int aIsTruthOrDare)
        {
            return System.Convert.ToInt32(Execute("SELECT COUNT(*) FROM items WHERE type = $0 AND is_truth_or_dare = $1", aType, aIsTruthOrDare));
        }

        public bool IsRecordExist(string aText)
        {
            return System.Convert.ToInt32(Execute("SELECT COUNT(*) FROM items WHERE data = $0", aText)) > 0;
        }

        public void DeleteRecord(int aSerialNo)
        {
            Execute("DELETE FROM items WHERE serial_no = $0", aSerialNo);
        }

        public void DeleteAllRecord()
        {
            Execute("DELETE FROM items");
        }
    }
}
