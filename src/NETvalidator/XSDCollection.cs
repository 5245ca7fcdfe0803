/*
 * Reads every .xsd file under a root folder, recursively, into one XmlSchemaSet and compiles it.
 * Problems are recorded in BugList, and loaded files are recorded in FileList as "folder\file".
 * Callers run insert and then pass Schemas on for validation. badFile holds the name of the file
 * being read so the read callback can label its messages.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.IO;
using System.Xml;

namespace NETvalidator
{
    public class XSDCollection
    {
        private List<string> bugList = new List<string>();
        private List<string> fileList = new List<string>();
        private string badFile = "";

        public List<string> FileList
        {
            get { return fileList; }
        }

        public List<string> BugList
        {
            get { return bugList; }
        }

        private XmlSchemaSet collection = new XmlSchemaSet();

        public XmlSchemaSet Schemas
        {
            get { return collection; }
            set { collection = value; }
        }

        public void insert(string pathToRoot)
        {
            DirectoryInfo dir = new DirectoryInfo(pathToRoot);
            // Reads as: missing, or else holding neither subfolders nor top-level .xsd files; a
            // folder whose .xsd files sit only in subfolders passes.
            if(!dir.Exists || dir.GetDirectories().Length == 0 && dir.GetFiles("*.xsd").Length == 0)
            {
                throw new XSDException("It is not a proper root directory with 'xsd' files!");
            }
            this.addSchemas(dir);
            try
            {
                // Compile problems across the whole set surface here as an exception and are
                // logged instead of ending the load.
                this.collectAll();
            }
            catch (XmlSchemaException e)
            {
                bugList.Add(e.Message);
            }
        }

        private void addSchemas(DirectoryInfo d)
        {
            foreach (var file in d.GetFiles("*.xsd"))
            {
                badFile = file.Name;
                try
                {
                    // Read reports schema errors through schemaReadErrors and may return null, in
                    // which case the file is left out.
                    XmlSchema xs = XmlSchema.Read(file.OpenRead(), new ValidationEventHandler(schemaReadErrors));                
                    if (xs == null)
                        continue;
                    collection.Add(xs);
                    // Only the immediate parent folder name is kept, e.g. "C:\s\common\a.xsd" is
                    // listed as "common\a.xsd".
                    fileList.Add(file.Directory.Name + "\\" + file.Name);
                }
                catch (XmlException e)
                {
                    bugList.Add(badFile + ": " + e.Message);
                }
            }
            foreach (var dir in d.GetDirectories())
            {
                try
                {
                    this.addSchemas(dir);
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        private void schemaReadErrors(object sender, System.Xml.Schema.ValidationEventArgs arguments)
        {
            bugList.Add(badFile + ": " + arguments.Message);
        }

        private void collectAll()
        {
            collection.Compile();
        }

    }
}
