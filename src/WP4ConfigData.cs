/*
 * Defines the settings stored as XML: a generic section holding the listening port, and a list of
 * named server entries that each hold the inputs of one server tab. Serializer turns an instance
 * into XML and back through XmlSerializer, which needs the public fields and parameterless
 * constructors defined here. WP4ConfigPack is the root object that gets serialized.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace WebProxy4
{
    public class WP4SVConfigPack
    {
        public String name;
        public WP4SVConfigDataPack data;

        /// <summary>
        /// Parameterless constructor required by XmlSerializer.
        /// </summary>
        public WP4SVConfigPack()
        {
        }

        internal WP4SVConfigPack(String name, WP4SVConfigDataPack data)
        {
            this.name = name;
            this.data = data;
        }
    }

    /// <summary>
    /// サーバ設定タブ1つ分の入力内容
    /// </summary>
    public class WP4SVConfigDataPack
    {
        public String servURL;
        public bool useAuth;
        public String servUser;
        public String servPass;

        public bool useProxy;
        public bool useProxyAuth;
        public String proxyHost;
        /// <summary>
        /// Kept as text; no conversion to a number happens here.
        /// </summary>
        public String proxyPort;
        public String proxyUser;
        public String proxyPass;

        public bool use3DES;
        public bool useCryptTime;
        public String cryptKey;
    }

    /// <summary>
    /// General設定(待ち受けポート)
    /// </summary>
    public class WP4ConfigGeneric
    {
        public String port;
    }

    public class Serializer
    {
        /// <summary>
        /// 対象がシリアライズされたXML文字列を返す
        /// </summary>
        /// <returns>シリアライズされたXML</returns>
        internal String getSerializedData()
        {
            // Uses the runtime type, so a WP4ConfigPack is written with all of its own fields
            // rather than as a bare Serializer.
            XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());

            StringWriter stringWriter = new StringWriter();
            xmlSerializer.Serialize(stringWriter, this);

            stringWriter.Flush();
            stringWriter.Close();

            // The StringWriter still returns its text after Close.
            return stringWriter.ToString();

        }

        /// <summary>
        /// デシリアライズされたオブジェクトを返す
        /// </summary>
        /// <param name="serializedXml">デシリアライズ対象</param>
        /// <returns>object</returns>
        internal static object getDeserializedObj(String serializedXml, Type type)
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(type);

                StringReader stringReader = new StringReader(serializedXml);

                XmlReaderSettings settings = new XmlReaderSettings();
                // Documents containing a DTD are refused and no external resources are resolved;
                // such a refusal comes out of Deserialize as InvalidOperationException and gets
                // the invalid-data message.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                XmlReader xmlReader = XmlReader.Create(stringReader, settings);

                return xmlSerializer.Deserialize(xmlReader);
            }
            catch(ArgumentNullException e)
            {
                // A null string makes StringReader throw ArgumentNullException, which is reported
                // as missing data.
                throw new Exception("設定データを読み込めません(データがありません)", e);
            }
            catch (InvalidOperationException e)
            {
                throw new Exception("設定データを読み込めません(データが不正です)", e);
            }
        }
    }

    public class WP4ConfigPack : Serializer
    {
        //General設定
        public WP4ConfigGeneric genConf = null;

        //サーバ設定のリスト．
        public List<WP4SVConfigPack> svList = new List<WP4SVConfigPack>();
        
        public WP4ConfigPack()
        {
        }
        public WP4ConfigPack(WP4ConfigGeneric genConf)
        {
            this.genConf = genConf;
        }

        internal void setConfigTab(List<WP4SVConfigPack> tabList)
        {
            // Replaces the list reference, so the caller's list becomes the stored one.
            svList = tabList;
        }
        internal static WP4ConfigPack getDeserializedObj(String serializedXml)
        {
            // Typed wrapper over the base helper for the root configuration type.
            return (WP4ConfigPack)Serializer.getDeserializedObj(serializedXml , typeof(WP4ConfigPack));
        }
    }
}
