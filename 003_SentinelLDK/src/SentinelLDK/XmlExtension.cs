/*
 * Converts objects to and from XML with XmlSerializer, in memory, from strings or through files.
 * It also cleans XML text by trimming whitespace between tags, unescaping a few entities and
 * stripping common declarations. The file methods retry on IOException when retries is positive,
 * sleeping waitInterval milliseconds after each failed attempt. They throw TimeoutException once
 * the attempts run out.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Web;
using System.Xml.Serialization;
using System.Threading;

namespace SentinelLDK

{
    public static class XmlExtension
    {
        /// <summary>
        /// Serializes into a memory stream, then rewinds it to position 0 so the reader starts at
        /// the beginning of the written XML.
        /// </summary>
        public static string ToXML<T>(this T o) where T: new()
        {
            string xml;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                xmlSerializer.Serialize(memoryStream, o);
                memoryStream.Flush();
                memoryStream.Position = 0;
                xml = new StreamReader(memoryStream).ReadToEnd();
            }
            return xml;
        }
        
        public static T Read<T>(string file, int retries = 0, int waitInterval = 250) where T: new()
        {
            if (File.Exists(file))
            {
                // A retries value of 0 or less still gives one attempt. With retries 3 and
                // waitInterval 250 there are up to 3 attempts and up to 750 ms of sleeping.
                int tries = (retries > 0) ? retries : 1;

                // try reading file "retries" number of times
                for (int i = 0; i < tries; ++i)
                {
                    try
                    {
                        XmlSerializer deserializer = new XmlSerializer(typeof(T));

                        T result;
                        using (StreamReader stream = new StreamReader(file))
                            result = (T)deserializer.Deserialize(stream);

                        return result;
                    }
                    catch (InvalidOperationException)
                    {
                        return new T();
                    }
                    catch (IOException)
                    {
                        if (retries > 0)
                            System.Threading.Thread.Sleep(waitInterval);
                    }
                }

                // Reached only when every attempt hit an IOException.
                throw new TimeoutException("XmlExtension.Read(): Failed to read " + file + ".");
            }
            else
            {
                // Existence is checked once before the loop, so a missing file is not retried.
                throw new FileNotFoundException("XmlExtension.Read(): " + file + " not found.");
            }
        }        

        /// <summary>
        /// Makes a single attempt with no retry; deserialization errors propagate to the caller.
        /// </summary>
        public static T Parse<T>(string xmlstr)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(T));
            T result;

            using (StringReader stream = new StringReader(xmlstr))
            {
                result = (T)deserializer.Deserialize(stream);
            }

            return result;
        }

        /// <summary>
        /// Without overwrite an existing file is left as it is and false is returned; otherwise
        /// FileMode.Create replaces it, and FileShare.None makes a concurrent reader or writer
        /// fail with IOException, which triggers a retry.
        /// </summary>
        public static bool SaveTo<T>(this T o, string file, bool overwrite, int retries = 0, int waitInterval = 250) where T: new()
        {
            if (!overwrite && File.Exists(file))
                return false;

            // number of tries to save file return 1 if not retrying
            int tries = (retries > 0) ? retries : 1;

            // try saving file "retries" number of times
            for (int i = 0; i < tries; ++i)
            {
                try
                {
                    // The writer is flushed before the using block closes the stream, so the XML
                    // reaches the file.
                    using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        StreamWriter writer = new StreamWriter(stream);
                        writer.WriteLine(XmlExtension.ToXML(o));
                        writer.Flush();
                        return true;
                    }
                }
                catch (IOException)
                {
                    // If retries set, wait x number of milliseconds
                    if (retries > 0)
                        System.Threading.Thread.Sleep(waitInterval);
                }
            }

            throw new TimeoutException("XmlExtension.SaveTo(): Failed to save " + file + ".");
        }

        /// <summary>
        /// Removes whitespace, including line breaks, that lies between a closing and an opening
        /// bracket: "&lt;a&gt;" followed by a newline and spaces and then "&lt;b/&gt;" becomes
        /// "&lt;a&gt;&lt;b/&gt;". Text content with other characters is kept, and an empty string
        /// is returned unchanged.
        /// </summary>
        public static string TrimWhitespaceFromXml(string str)
        {
            if (str.Length > 0)
            {
                return Regex.Replace(str, ">\\s*<", "><", RegexOptions.Multiline);
            }

            return str;
        }

        /// <summary>
        /// Undoes only &amp;gt;, &amp;lt; and &amp;quot;, then turns a backslash-quote into a plain
        /// quote, so "&amp;lt;b&amp;gt;" becomes "&lt;b&gt;". Other entities such as &amp;amp; stay
        /// as they are.
        /// </summary>
        public static string RemoveURLEncoding(string str)
        {
            str = str.Replace("&gt;", ">");
            str = str.Replace("&lt;", "<");
            str = str.Replace("&quot;", "\"");
            str = str.Replace("\\\"", "\"");

            return str;
        }

        /// <summary>
        /// Removes only these four exact version 1.0 utf-8 declarations, wherever they occur; any
        /// other declaration text is left in place.
        /// </summary>
        public static string RemoveXmlDeclaration(string str)
        {
            str = str.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", "");
            str = str.Replace("<?xml version=\"1.0\" encoding=\"utf-8\" ?>", "");
            str = str.Replace("<?xml version=\"1.0\" encoding=\"UTF-8\"?>", "");
            str = str.Replace("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>", "");

            return str;
        }
    }
}
