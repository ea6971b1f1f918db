/*
 * Keeps game settings and unlock flags as a string-to-string map behind a lazily created
 * singleton, and saves that map to a file. The unlock helpers store "true" under prefixed keys,
 * and the Is…Unlocked checks read these back through GetBoolAttr. SaveData gives the writing to
 * one background thread. That thread serializes the map, writes a temp file, moves it over the
 * save file, and then sleeps until the next SaveData call wakes it. LoadData recovers a leftover
 * temp file, parses "name:value" lines back into the map, and then passes the manager to
 * SoundManager.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using RalveBex.Framework;

namespace RalveBex.Harmony
{
    public class SaveManager
    {
        private const string SAVE_FILE = "/Documents/lantalorMonsterHotelSave.dat";
        private const string TEMP_FILE = "/Documents/lantalorMonsterHotelTemp.dat";
        private static SaveManager privateInstance = null;
        public static SaveManager Instance
        {
            get
            {
                if (privateInstance == null)
                {
                    privateInstance = new SaveManager();
                }
                return privateInstance;
            }
        }
        /// <summary>
        /// Each key is the prefix plus the caller's key; for example, UnlockRoom("disco") stores
        /// unlockedRoomdisco = true.
        /// </summary>
        public static void UnlockRoom(string key)
        {
            Instance.AddAttr("unlockedRoom" + key, "true");
        }
        public static void UnlockMonster(string key)
        {
            Instance.AddAttr("unlockedMonster" + key, "true");
        }
        public static void UnlockHotel(string key)
        {
            Instance.AddAttr("unlockedHotel" + key, "true");
        }
        public static bool IsRoomUnlocked(string key)
        {
            // Reception needs no stored flag and is always reported as unlocked.
            if (key == "reception")
            {
                return true;
            }
            else
            {
                return Instance.GetBoolAttr("unlockedRoom" + key);
            }
        }
        public static bool IsMonsterUnlocked(string key)
        {
            // These two monsters are always available without a stored flag.
            if (key == "fishosaurus" || key == "vampire")
            {
                return true;
            }
            else
            {
                return Instance.GetBoolAttr("unlockedMonster" + key);
            }
        }
        public static bool IsHotelUnlocked(string key)
        {
            return Instance.GetBoolAttr("unlockedHotel" + key);
        }
        Dictionary<string, string> attrs = new Dictionary<string, string>();


        Thread tr = null;
        string trLock = "Lock";
        /// <summary>
        /// True from a SaveData call until the background write finishes and finds no pending
        /// request; IsSaving exposes this value.
        /// </summary>
        static bool saving = false;
        /// <summary>
        /// Set under trLock to ask the waiting thread for another write. If it is set while a write
        /// is running, it stays true, so that request is not lost.
        /// </summary>
        bool saveAgain = false;

        public bool IsSaving
        {
            get
            {
                return saving;
            }
        }

        public static bool DragSpeedLow
        {
            get
            {
                return Instance.GetBoolAttr("DragSpeedLow");
            }
            set
            {
                // bool.ToString gives "True" or "False", and GetBoolAttr compares
                // case-insensitively, so the setting reads back correctly.
                Instance.AddAttr("DragSpeedLow", value.ToString());
            }
        }

        internal void SaveData()
        {
            saving = true;
            // After the first call the thread already exists and loops forever, so later calls
            // only set the flag and wake it.
            if (tr != null)
            {
                lock (trLock)
                {
                    saveAgain = true;
                    Monitor.Pulse(trLock);
                }
            }
            else
            {
                tr = new Thread(saveDataThread);
                tr.Start();
            }
        }

        void saveDataThread()
        {
            saving = true;
            while (true)
            {
                byte[] data = GetBytes(DataToString());

            // FileMode.Create truncates any old temp file before the new bytes are written.
            using (FileStream file = File.Open(TEMP_FILE, FileMode.Create)) {
                file.SetLength(data.Length);
                file.Write(data, 0, data.Length);
                file.Close(); 
            }

            // File.Move fails when the destination exists, so the old save is deleted first. If
            // the process stops between these two steps, LoadData promotes the temp file on the
            // next load.
            if (File.Exists(SAVE_FILE))
                File.Delete(SAVE_FILE);
            File.Move(TEMP_FILE, SAVE_FILE);

            saving = false;
                lock (trLock)
                {
                    // The wait loops on the flag, so a Pulse sent before Wait is reached still
                    // results in a write.
                    while (!saveAgain)
                        Monitor.Wait(trLock);
                    saveAgain = false;
                }
                saving = true;
            }
        }

        internal void LoadData()
        {
            if (!File.Exists(SAVE_FILE) && File.Exists(TEMP_FILE))
            {
                File.Move(TEMP_FILE, SAVE_FILE);
            }
            if (File.Exists(SAVE_FILE))
            {
                using (FileStream file = File.Open(SAVE_FILE, FileMode.Open))
                {
                    if (file != null)
                    {
                        long size = file.Length;
                        byte[] data = new byte[size];
                        file.Read(data, 0, (int)size);
                        StringToData(GetString(data));
                    }
                }
            }

            // Runs whether or not a save file was found.
            SoundManager.loadAttrs(this);
        }

        string DataToString()
        {
            StringBuilder build = new StringBuilder();
            lock (attrs)
            foreach (KeyValuePair<string, string> kvp in attrs)
            {
                if (kvp.Key != null)
                {
                    if (kvp.Value != null)
                    {
                        // Values are trimmed. AppendLine ends each line with the platform newline,
                        // which StringToData strips again with Trim.
                        build.AppendLine(kvp.Key + ":" + kvp.Value.Trim());
                    }
                    else
                    {
                        build.AppendLine(kvp.Key + ":");
                    }
                }
            }

            return build.ToString();
        }

        void StringToData(string data)
        {
            // A line ending in "{" starts a block that is collected into linesData until a line
            // starting with "}"; the lines in that block never enter the map.
            string[] datas = data.Split('\n');
            int i = 0;
            bool readlines = false;
            List<string> linesData = new List<string>();
            foreach (string d in datas)
            {
                String t = d.Trim();
                if (t.EndsWith("{"))
                {
                    linesData = new List<string>();
                    readlines = true;
                }
                else if (t.StartsWith("}"))
                {
                    readlines = false;
                }
                else
                {
                    if (readlines)
                    {
                        linesData.Add(t);
                    }
                    else
                    {
                        // Only lines with exactly one colon become attributes: "DragSpeedLow:True"
                        // stores DragSpeedLow = True, while a line such as "a:b:c" is skipped.
                        if (t.Split(':').Length == 2)
                        {
                            String name = t.Split(':')[0];
                            String val = t.Split(':')[1];
                            AddAttr(name, val);
                        }
                    }
                }
                i++;
            }
        }

        public void AddAttr(string name, string val)
        {
            lock (attrs)
            {
                if (attrs.ContainsKey(name))
                    attrs[name] = val;
                else
                    attrs.Add(name, val);
            }
        }

        public string GetAttr(string name)
        {
            if (attrs.ContainsKey(name))
            {
                return attrs[name];
            }
            return null;
        }

        public bool GetBoolAttr(string name)
        {
            if (attrs.ContainsKey(name))
            {
                if (attrs[name] != null && attrs[name].ToLower().Equals("true"))
                {
                    return true;
                }
            }
            return false;
        }

        internal byte[] GetBytes(string str)
        {
            // Each char is copied as its two raw bytes in memory order, so the file holds UTF-16
            // text with no header; GetString reverses the copy.
            Byte[] bytes = new Byte[str.Length * sizeof(Char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        internal string GetString(byte[] bytes)
        {
            Char[] chars = new Char[bytes.Length / sizeof(Char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new String(chars);
        }

    }
}
