using System.IO;
using NUnit.Framework;

namespace NETvalidator
{
    /// <summary>
    /// Runs XSDCollection and XMLValidator against a small schema tree written to a temp folder.
    /// </summary>
    [TestFixture]
    public class ValidatorTests
    {
        private const string NoteSchema =
            "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>" +
            "<xs:element name='note'><xs:complexType><xs:sequence>" +
            "<xs:element name='count' type='xs:int'/>" +
            "</xs:sequence></xs:complexType></xs:element></xs:schema>";

        private string root;

        [SetUp]
        public void CreateRoot()
        {
            // The root is a folder named "schemas" inside a random folder, so FileList entries
            // read "schemas\note.xsd"; teardown deletes the random parent.
            root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "schemas");
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            File.WriteAllText(Path.Combine(root, "note.xsd"), NoteSchema);
            File.WriteAllText(Path.Combine(root, "sub", "book.xsd"),
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='book' type='xs:string'/></xs:schema>");
        }

        [TearDown]
        public void DeleteRoot()
        {
            Directory.Delete(Path.GetDirectoryName(root), true);
        }

        private XSDCollection LoadRoot()
        {
            XSDCollection collection = new XSDCollection();
            collection.insert(root);
            return collection;
        }

        private XMLValidator Validate(string xml)
        {
            string path = Path.Combine(root, "file.xml");
            File.WriteAllText(path, xml);
            XMLValidator validator = new XMLValidator();
            validator.validate(LoadRoot(), path);
            return validator;
        }

        [Test]
        public void InsertListsEverySchemaOfTheTree()
        {
            XSDCollection collection = LoadRoot();

            // FileList holds the parent folder name plus "\" plus the file name, not a path
            // relative to the root.
            CollectionAssert.AreEquivalent(new[] { "schemas\\note.xsd", "sub\\book.xsd" }, collection.FileList);
            CollectionAssert.IsEmpty(collection.BugList);
        }

        [Test]
        public void InsertLogsSchemaErrors()
        {
            File.WriteAllText(Path.Combine(root, "sub", "book.xsd"),
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='book' type='undeclared'/></xs:schema>");

            // An undeclared type is only caught when the set is compiled; insert logs that message
            // without a file name prefix.
            StringAssert.Contains("undeclared", LoadRoot().BugList[0]);
        }

        [Test]
        public void InsertLogsFilesThatAreNoSchemas()
        {
            // An unclosed schema and a file whose root is not xs:schema are both reported with
            // their file name and left out of FileList.
            File.WriteAllText(Path.Combine(root, "sub", "broken.xsd"), "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>");
            File.WriteAllText(Path.Combine(root, "sub", "other.xsd"), "<note/>");
            XSDCollection collection = LoadRoot();

            CollectionAssert.AreEquivalent(new[] { "schemas\\note.xsd", "sub\\book.xsd" }, collection.FileList);
            Assert.That(collection.BugList, Has.Some.StartsWith("broken.xsd: ").And.Some.StartsWith("other.xsd: "));
        }

        [Test]
        public void InsertRejectsNoProperRoot()
        {
            // A missing folder, and a folder with neither subfolders nor top-level .xsd files, are
            // both rejected with XSDException.
            Assert.Throws<XSDException>(() => new XSDCollection().insert(Path.Combine(root, "missing")));
            Directory.CreateDirectory(Path.Combine(root, "empty"));
            Assert.Throws<XSDException>(() => new XSDCollection().insert(Path.Combine(root, "empty")));
        }

        [Test]
        public void ValidateAcceptsValidFile()
        {
            CollectionAssert.IsEmpty(Validate("<note><count>3</count></note>").BugList);
        }

        [Test]
        public void ValidateLogsSchemaErrors()
        {
            StringAssert.StartsWith("Error: Line ", Validate("<note><count>three</count></note>").BugList[0]);
        }

        [Test]
        public void ValidateLogsFileThatCannotBeLoaded()
        {
            // An unclosed document fails at load, and the parser message names the open element; a
            // missing file fails with an IO message naming it.
            StringAssert.Contains("note", Validate("<note><count>3</count>").BugList[0]);
            XMLValidator validator = new XMLValidator();
            validator.validate(LoadRoot(), Path.Combine(root, "missing.xml"));
            StringAssert.Contains("missing.xml", validator.BugList[0]);
        }
    }
}
