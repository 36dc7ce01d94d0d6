/*
 * Reads and writes values under a SOFTWARE subkey named by SetSoftwareKey, with the base key
 * defaulting to the current user hive. Until a name is set, every getter returns its default and
 * every setter does nothing. Getters go through GetObject, which holds the inherited lock and
 * falls back to the default on missing values or registry errors.
 */
using System;
using Microsoft.Win32;

namespace UniLib
{
    public class RegistryManager : UniLib.SharedObject
    {
        //basic registry section
        private RegistryKey baseRegistryKey = Registry.CurrentUser;
        private string software = "";

        /// <summary>
        /// The one shared instance, the same object as Singleton&lt;RegistryManager&gt;.Instance.
        /// </summary>
        public static RegistryManager Instance
        {
            get
            {
                return Singleton<RegistryManager>.Instance;
            }
        }

        /// <summary>
        /// This public parameterless constructor satisfies the new() constraint that
        /// Singleton&lt;T&gt; needs.
        /// </summary>
        public RegistryManager()
        {

        }

        public bool SetBaseRegistryKey(RegistryKey baseRegistryKey)
        {
            if (baseRegistryKey == null)
            {
                return false;
            }

            this.baseRegistryKey = baseRegistryKey;
            return true;
        }

        /// <summary>
        /// The name can be set only once; a later call returns false and keeps the first name. An
        /// empty name is accepted but leaves it unset.
        /// </summary>
        public bool SetSoftwareKey(string software)
        {
            if (this.software != "")
            {
                return false;
            }
            
            this.software = software;
            return true;
        }

        public object GetObject(string key, object def = null)
        {
            object rc = def;

            if (this.software != "") 
            {
                try
                {
                    Lock();
                    // CreateSubKey opens or creates each level, so even a read creates the path
                    // when it is missing.
                    RegistryKey softwareKey = baseRegistryKey.CreateSubKey("SOFTWARE");
                    RegistryKey registryKey = softwareKey.CreateSubKey(this.software);
                    softwareKey.Close();

                    if (registryKey != null)
                    {
                        rc = registryKey.GetValue(key, def);
                        registryKey.Close();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error accessing registry: " + ex.Message);
                    return def;
                }
                finally
                {
                    Unlock();
                }
            }

            return rc;
        }

        /// <summary>
        /// Returns null if the default passed is null and the value is absent; other values come
        /// back through ToString.
        /// </summary>
        public string GetString(string key, string def = "")
        {
            string rc = def; 

            if (this.software == "")
            {
                return rc;
            }

            rc = GetObject(key, def)?.ToString();

            return rc;
        }

        /// <summary>
        /// A stored DWORD comes back as an int, and a string such as "42" parses too. A non-numeric
        /// string makes int.Parse throw FormatException to the caller.
        /// </summary>
        public int GetInt(string key, int def = 0)
        {
            int rc = def;
            if (this.software == "")
            {
                return rc;
            }

            object obj = GetObject(key, def);

            if(obj == null)
            {
                return rc;
            }

            rc = int.Parse(obj.ToString());
            return rc;
        }

        /// <summary>
        /// Registry errors here reach the caller, unlike in GetObject.
        /// </summary>
        public void SetString(string key, string value)
        {
            if (this.software == "")
            {
                return;
            }

            RegistryKey softwareKey = baseRegistryKey.CreateSubKey("SOFTWARE");
            RegistryKey registryKey = softwareKey.CreateSubKey(this.software);
            softwareKey.Close();

            if (registryKey == null)
            {
                return;
            }

            registryKey.SetValue(key, value);
            registryKey.Close();
        }

        /// <summary>
        /// An int value is stored as a DWORD.
        /// </summary>
        public void SetInt(string key, int value)
        {
            if (this.software == "")
            {
                return;
            }

            RegistryKey softwareKey = baseRegistryKey.CreateSubKey("SOFTWARE");
            RegistryKey registryKey = softwareKey.CreateSubKey(this.software);
            softwareKey.Close();

            if (registryKey == null)
            {
                return;
            }

            registryKey.SetValue(key, value);
            registryKey.Close();
        }
    }
}
