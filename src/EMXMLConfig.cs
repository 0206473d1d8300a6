/*
 * Saves any XML-serializable object to a file path and loads it back, both through XmlSerializer.
 * Writing overwrites the file and signals failure by logging and returning false. Reading returns
 * the type's default value when the file is absent and lets deserialization errors reach the
 * caller.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace LaserHeadMonitor
{
    class EMXMLConfig
    {
        /// <summary>
        /// 写XML文件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filePath"></param>
        /// <param name="xmlContent"></param>
        /// <returns></returns>
        public static bool WriteXMLFile<T>(string filePath, T xmlContent)
        {
            try
            {
                XmlSerializerNamespaces xmlNamespaces = new XmlSerializerNamespaces();
                // Mapping the empty prefix to an empty namespace stops XmlSerializer from adding
                // the xsi and xsd namespace declarations to the root element.
                xmlNamespaces.Add("", "");
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                // FileMode.Create truncates an existing file before writing, so an exception
                // during serialization can leave it partly written.
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    xmlSerializer.Serialize(fileStream, xmlContent, xmlNamespaces);
                    fileStream.Flush(true);
                    fileStream.Close();
                }
                return true;
            }
            catch(Exception ex)
            {
                LogHelper.Error("WriteXMLFile 写XML文件出错：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 读XML文件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static T ReadXMLFile<T>(string filePath)
        {
            if (!File.Exists(filePath))
            {
                // For a class type T this is null, so callers must check the result before using
                // it.
                return default(T);
            }
            else
            { 
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                UTF8Encoding encoding = new UTF8Encoding(false);
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
                {
                    using (StreamReader textReader = new StreamReader(fileStream, encoding))
                    {
                        return (T)xmlSerializer.Deserialize(textReader.BaseStream);
                    }
                }
            }
        }
    }
}
