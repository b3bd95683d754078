/*
 * Wraps one file path for reading and writing XML. Reading passes each node of the file, or of a
 * supplied stream, to a caller callback as the reader reaches it. Saving writes an XML declaration
 * and one root element whose content the caller's callback supplies. The result goes either
 * straight to the file or into memory, whose bytes go to a CryBlock callback. A private helper
 * merges one XML fragment into the last element of another and shows a message box on parse
 * errors.
 */
using System;
using System.Text;
using System.Xml;
using RC4Crypto;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Evravel.SelvaRo
{
    public class XMLFile
    {
        /// <summary>
        /// Caption and message prefix for the parse-error boxes shown by insert.
        /// </summary>
        const string xmlError = "Error";
        const string parsingtargetXML = "Error parsing target XML\n\nMessage: ";

        private string filename;
        private bool ReadOnly;

        /// <summary>
        /// Called once per node reached; ReadXmlFile ignores the result. If the callback advances
        /// the reader, the next Read continues from there.
        /// </summary>
        public delegate bool ReadXmlElement(XmlReader reader);
        /// <summary>
        /// Receives the complete serialized document bytes together with the caller's FileAccess
        /// value; storing them is left to the callback.
        /// </summary>
        public delegate void CryBlock(FileAccess myfile, byte[] databyte);
        /// <summary>
        /// Runs between the root start tag and its end, so it must leave the writer balanced for
        /// WriteEndElement to close the root; its result is ignored.
        /// </summary>
        public delegate bool SaveXmlCallBack(XmlWriter writer);
        
        public XMLFile(string filename,bool ReadOnly)
        {
            this.filename = filename;
            this.ReadOnly = ReadOnly;
        }
        /// <summary>
        /// Holds the stream created by the file-writing SaveXmlFile, which closes it before
        /// returning.
        /// </summary>
        public FileStream filestream=null;
        #region read

        /// <summary>
        /// An empty filename returns without reading. Parse errors reach the caller, and the
        /// finally block closes the reader even then.
        /// </summary>
        public void ReadXmlFile(ReadXmlElement exeReader)
        {
            if (filename == String.Empty)
            {
                return;
            }
            XmlReader reader = null;
            try
            {
                reader = new XmlTextReader(filename);
                while (reader.Read())
                {
                    exeReader.Invoke(reader);
                }
                reader.Close();
                return;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }


        /// <summary>
        /// Still returns early on an empty filename although it reads only from stream. It rewinds
        /// to position 0 first, so the stream must be seekable.
        /// </summary>
        public  void ReadXmlFile(ReadXmlElement exeReader,Stream stream)
        {
            if (filename == String.Empty)
            {
                return;
            }
            XmlReader reader = null;
            try
            {
                stream.Seek(0, SeekOrigin.Begin);
                reader = new XmlTextReader(stream);
                while (reader.Read())
                {
                    exeReader.Invoke(reader);
                }
                reader.Close();
                return;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        
        /// <summary>
        /// Creates or truncates the file and closes the writer without writing anything.
        /// </summary>
        public void EditXmlFile()
        {
            XmlWriterSettings ws=new XmlWriterSettings();
            ws.Indent=true;
            XmlWriter writer = XmlWriter.Create(filename, ws);
            writer.Close();
        }
        /// <summary>
        /// Wraps the target's inner XML plus the whole source XML in the element name and
        /// attributes the target loop ends with. It returns empty after a message box if either
        /// input fails to parse. Example: source "&lt;a/&gt;" and target "&lt;root
        /// x=\"1\"&gt;&lt;b/&gt;&lt;/root&gt;" give "&lt;root x=\"1\"&gt;&lt;b/&gt;&lt;a
        /// /&gt;&lt;/root&gt;".
        /// </summary>
        string insert(string sourceXml,string targetXml)
        {
             StringBuilder UpDateXMLString = new StringBuilder();
            //create source XML input source
            StringReader xmlSR = new StringReader(sourceXml);
            //create strings to accept Method Name and Requests
            string methodName = String.Empty;
            string requests = String.Empty;

            StringWriter updatesource = new StringWriter(UpDateXMLString);
            //create XmlTextReader xmlSourceReader object to read through source XML
            XmlTextReader xmlSourceReader = new XmlTextReader(xmlSR);

            //create XmlTextWriter to format contents of target xml
            XmlTextWriter targetXmlWriter = new XmlTextWriter(updatesource);

            string tmpString = String.Empty;



            //populate string with source XML
            try
            {
                while (xmlSourceReader.Read())
                {
                    // With defattr true, each source node and its subtree is copied into the
                    // StringBuilder.
                    targetXmlWriter.WriteNode(xmlSourceReader, true);
                }
            }
            catch (System.Xml.XmlException xe)
            {
                MessageBox.Show(parsingtargetXML + xe.Message, xmlError, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return String.Empty;
            }


            //store source XML in tmpString
            tmpString = UpDateXMLString.ToString();


            //clear out and prepare to read in target xml file
            UpDateXMLString = new StringBuilder();
            StringReader xmltargetSR = new StringReader(targetXml);
            updatesource = new StringWriter(UpDateXMLString);
            XmlTextReader xmlTargetReader = new XmlTextReader(xmltargetSR);
            targetXmlWriter = new XmlTextWriter(updatesource);

            //read through target xml, keeping the last element name, its attributes and inner xml
            string[,] postmethodAttributes = null;
            try
            {
                while (xmlTargetReader.Read())
                {
                    // Overwritten on every node read, so the name used is that of the last node
                    // seen.
                    methodName = xmlTargetReader.Name;
                    if (xmlTargetReader.HasAttributes == true)
                    {
                        int i = 0;
                        // Sized to this node's attribute count. A later node with attributes
                        // replaces the array; a node without attributes keeps the previous one.
                        postmethodAttributes = new string[xmlTargetReader.AttributeCount, 2];
                        while (xmlTargetReader.MoveToNextAttribute())
                        {
                            postmethodAttributes[i, 0] = xmlTargetReader.Name;
                            postmethodAttributes[i, 1] = xmlTargetReader.Value;
                            i++;
                        }
                    }
                    // ReadInnerXml returns the content as text and moves past the node's end, so a
                    // lone root element takes one pass.
                    requests = xmlTargetReader.ReadInnerXml();
                }
            }
            catch (System.Xml.XmlException xe)
            {
                MessageBox.Show(parsingtargetXML + xe.Message, xmlError, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return String.Empty;
            }

            //write out the start of the target xml element
            targetXmlWriter.WriteStartElement(methodName);
            if (postmethodAttributes != null)
            {
                for (int i = 0; i < postmethodAttributes.GetLength(0); i++)
                {
                    targetXmlWriter.WriteAttributeString(postmethodAttributes[i, 0], postmethodAttributes[i, 1]);
                }
            }

            //write out the contents of source xml which is already saved as a string
            targetXmlWriter.WriteRaw(requests + tmpString);
            //close element  and write out the end of the target xml element
            targetXmlWriter.WriteEndElement();
            // WriteRaw inserts both strings unchecked, so the result is well formed only when both
            // fragments are.
            return UpDateXMLString.ToString();
        }

        /// <summary>
        /// Builds the whole document in memory using PublicUnit.DefEncoding and passes the bytes
        /// with fileaccess to cryBlock; only the directory is created here. A bare file name gives
        /// an empty directory name, and CreateDirectory throws on that.
        /// </summary>
        public void SaveXmlFile(string xmlRoot, SaveXmlCallBack exeSavexml, CryBlock cryBlock, FileAccess fileaccess)
        {
            string dirname = Path.GetDirectoryName(filename);
            if (!Directory.Exists(dirname))
            {
                Directory.CreateDirectory(dirname);
            }

            System.IO.Stream stream = new MemoryStream();

            XmlWriterSettings settingtext = new XmlWriterSettings();
            settingtext.Encoding = PublicUnit.DefEncoding;
            XmlWriter writer = XmlWriter.Create(stream, settingtext);
            writer.WriteStartDocument();
            writer.WriteStartElement(xmlRoot);
            exeSavexml.Invoke(writer);
            writer.WriteEndElement();
            writer.WriteEndDocument();
            // CloseOutput defaults to false, so the MemoryStream stays open for reading after the
            // writer is flushed and closed.
            writer.Close();
            byte[] data = new byte[stream.Length];
            // The rewind is needed because writing left the position at the end; the int cast caps
            // the document at int.MaxValue bytes.
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(data, 0, (int)stream.Length);
            cryBlock.Invoke(fileaccess, data);
        }
        /// <summary>
        /// FileMode.Create truncates any existing file and the encoding is the writer default. The
        /// finally block closes both streams even if the callback throws, which can leave a partial
        /// file.
        /// </summary>
        public void SaveXmlFile(string xmlRoot, SaveXmlCallBack exeSavexml)
        {
            string dirname = Path.GetDirectoryName(filename);
            if (!Directory.Exists(dirname))
            {
                Directory.CreateDirectory(dirname);
            }

            filestream = new FileStream(filename, FileMode.Create);
            XmlWriter writer = XmlWriter.Create(filestream);
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(xmlRoot);
                exeSavexml.Invoke(writer);
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            finally
            {
                writer.Close();
                filestream.Close();
            }
        }
    }        
}
