/*
 * Keeps a list of KeyID and EID pairs stored in license.xml, a path relative to the current
 * working directory. The constructor loads any saved pairs, AddKeyID adds to the list in memory
 * only, and SaveKeyIDTable must be called to write the whole list back.
 */
using System.Collections.Generic;
using System.Xml;

namespace SentinelLDK
{
    public class KeyIDTable
    {
        public List<KeyIDSet> KeyIDSetList { get; set; } = new();

        public KeyIDTable()
        {
            XmlDocument xidoc = new XmlDocument();
            // If the file is absent, the table starts empty. An existing file is read without
            // checking the name of its root element.
            if (System.IO.File.Exists("license.xml"))
            {
                xidoc.Load("license.xml");
                XmlElement? root = xidoc.DocumentElement;
                if (root != null)
                {
                    foreach (XmlElement xk in root.ChildNodes)
                    {
                        KeyIDSet keyIDSet = new KeyIDSet("", "");
                        // GetAttribute returns an empty string when the attribute is missing, so
                        // such a child still adds an entry.
                        keyIDSet.KeyID = xk.GetAttribute("KeyID");
                        keyIDSet.EID = xk.GetAttribute("EID");
                        this.KeyIDSetList.Add(keyIDSet);
                    }
                }
            }
            else
            {
                this.KeyIDSetList = new();
            }
        }

        public void AddKeyID(KeyIDSet keyIDSet)
        {
            this.KeyIDSetList.Add(keyIDSet);
        }
        /// <summary>
        /// Rebuilds the file from scratch as a License root with one Key element per entry, in list
        /// order. It replaces the previous contents and writes duplicates as they stand.
        /// </summary>
        public void SaveKeyIDTable()
        {
            XmlDocument xidoc = new XmlDocument();
            XmlDeclaration xideclaration = xidoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xidoc.AppendChild(xideclaration);
            XmlElement license = xidoc.CreateElement("License");
            xidoc.AppendChild(license);

            for (int i = 0; i < this.KeyIDSetList.Count; i++)
            {
                XmlElement key = xidoc.CreateElement("Key");
                key.SetAttribute("KeyID", this.KeyIDSetList[i].KeyID);
                key.SetAttribute("EID", this.KeyIDSetList[i].EID);

                license.AppendChild(key);

            }
            xidoc.Save("license.xml");
        }
    }

    public class KeyIDSet
    {
        public string KeyID { get; set; } = string.Empty;
        public string EID { get; set; } = string.Empty;

        public KeyIDSet(string key, string eid)
        {
            this.KeyID = key;
            this.EID = eid;
        }
    }

}
