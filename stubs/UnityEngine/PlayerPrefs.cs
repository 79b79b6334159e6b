// A plain stand-in for the Unity engine (not Unity's code): PlayerPrefs keeps its ints in a text file
// in the working directory, read at first use and written at each change, so they last from one run to the next.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

    public static class PlayerPrefs {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values {
            get {
                if(values == null){
                    values = new Dictionary<string, int>();
                    if(File.Exists(FileName)){
                        foreach(string line in File.ReadAllLines(FileName)){
                            string[] pair = line.Split('=');
                            values[pair[0]] = int.Parse(pair[1]);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue){
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        /// <summary>
        /// Saves at every call, whereas Unity keeps changes in memory until PlayerPrefs.Save or
        /// quitting.
        /// </summary>
        public static void SetInt(string key, int value){
            Values[key] = value;
            Save();
        }

        public static void DeleteAll(){
            Values.Clear();
            Save();
        }

        private static void Save(){
            File.WriteAllLines(FileName, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
