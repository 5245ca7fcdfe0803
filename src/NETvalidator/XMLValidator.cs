/*
 * Validates one XML file against a compiled schema set and collects each load or validation
 * problem as text in BugList instead of throwing; repeated calls on one instance add to the same
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace NETvalidator
{
    public class XMLValidator
    {
        private List<string> bugList = new List<string>();
        public List<string> BugList
        {
            get { return bugList; }
        }

        public void validate(XSDCollection collection, string xmlFilePath)
        {
            XmlDocument document = new XmlDocument();
            // A null resolver keeps Load from fetching external resources, such as DTDs, that the
            // file refers to.
            document.XmlResolver = null;
            try
            {
                document.Load(xmlFilePath);
            }
            catch (XmlException e)
            {
                bugList.Add(e.Message);
                return;
            }
            catch (IOException e)
            {
                bugList.Add(e.Message);
                return;
            }
            // A file that fails to parse has already returned above and never reaches schema
            // validation.
            document.Schemas = collection.Schemas;
            try
            {
                document.Validate(new ValidationEventHandler(schemaReadErrors));
            }
            catch (XmlSchemaException e)
            {
                bugList.Add(e.Message);
                return;
            }
        }

        private void schemaReadErrors(object sender, System.Xml.Schema.ValidationEventArgs arguments)
        {
            bugList.Add(arguments.Severity.ToString() + ": Line " + arguments.Exception.LineNumber
            + " : " + arguments.Message);
        }
    }
}
