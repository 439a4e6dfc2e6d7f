/*
 * Static helpers that store one Player in saveData.gd and one Progress in progressData.gd under
 * Application.persistentDataPath, using BinaryFormatter. Both load methods install SaveDataBinder,
 * which maps a type name only to one of the five save types or to a System.Collections.Generic
 * type, and throws SerializationException for anything else, which fails the load. Loads replace
 * the caller's variable through ref. Loading a missing file throws, so callers check SaveExists or
 * ProgressExists first. Each method closes its file in finally, even when serialization throws.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

    // This class holds all the static save/load methods.
    public static class SaveLoad
    {
        // Only the save data types and generic collections may be read back from disk
        private sealed class SaveDataBinder : SerializationBinder
        {
            /// <summary>
            /// Names are compared with Type.FullName, so a save type matches only under its exact
            /// full name.
            /// </summary>
            private static readonly List<Type> AllowedTypes = new List<Type>
            {
                typeof(Player),
                typeof(Progress),
                typeof(MedalData),
                typeof(Mission),
                typeof(FlagMultiValues)
            };

            /// <summary>
            /// A collection of save types, such as List&lt;MedalData&gt;, arrives under a
            /// System.Collections.Generic name and is resolved by Type.GetType together with its
            /// assembly name.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName != null)
                {
                    foreach (var allowedType in AllowedTypes)
                    {
                        if (allowedType.FullName == typeName)
                        {
                            return allowedType;
                        }
                    }

                    if (typeName.StartsWith("System.Collections.Generic.", StringComparison.Ordinal))
                    {
                        // Type.GetType returns null when the name can't be resolved, and execution
                        // then falls through to the throw.
                        Type type = Type.GetType(typeName + ", " + assemblyName);

                        if (type != null)
                        {
                            return type;
                        }
                    }
                }

                // A null type name also ends here.
                throw new SerializationException("Unexpected type in save data: " + typeName);
            }
        }

        // Returns true if player data exists
        public static bool SaveExists()
        {
            if (File.Exists(Application.persistentDataPath + "/saveData.gd"))
            {
                return true;
            }

            return false;
        }

        // Save the player instance of Player defined in Manager.cs
        public static void Save(Player player)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // File.Create replaces any existing save with an empty file before writing.
            FileStream file = File.Create(Application.persistentDataPath + "/saveData.gd");

            try
            {
                bf.Serialize(new BufferedStream(file), player);
            }
            finally
            {
                file.Close();
            }
        }

        // Load the player instance of Player defined in Manager.cs
        public static void Load(ref Player player)
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            // FileMode.Open throws FileNotFoundException when no save exists.
            FileStream file = File.Open(Application.persistentDataPath + "/saveData.gd", FileMode.Open);
            try
            {
                // The cast throws InvalidCastException if the file's root object is not a Player.
                player = (Player)bf.Deserialize(file);
            }
            finally
            {
                file.Close();
            }
        }

        // Returns true if player progress exists
        public static bool ProgressExists()
        {
            if (File.Exists(Application.persistentDataPath + "/progressData.gd"))
            {
                return true;
            }

            return false;
        }

        // Save the player instance of Progress (for achievement progress)
        public static void SaveProgress(Progress progress)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // As in Save, any earlier progress file is truncated first.
            FileStream file = File.Create(Application.persistentDataPath + "/progressData.gd");

            try
            {
                bf.Serialize(new BufferedStream(file), progress);
            }
            finally
            {
                file.Close();
            }
        }

        // Load the player instance of progress
        public static void LoadProgress(ref Progress progress)
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/progressData.gd", FileMode.Open);
            try
            {
                // A root object other than Progress makes this cast throw.
                progress = (Progress)bf.Deserialize(file);
            }
            finally
            {
                file.Close();
            }
        } 
    }
