using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace NETvalidator
{
    /// <summary>
    /// Builds the form without showing it and feeds it a loaded schema collection, so handlers can
    /// be driven directly.
    /// </summary>
    [TestFixture]
    public class FormTests
    {
        private string folder;
        private NETvalidator form;
        private ListBox lbXML;

        [SetUp]
        public void CreateForm()
        {
            // Each test gets its own random temp folder, so runs never share schema or XML files.
            folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "note.xsd"),
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='note' type='xs:int'/></xs:schema>");
            // "three" is not an xs:int, so the first validation of this file reports an error.
            File.WriteAllText(Path.Combine(folder, "file.xml"), "<note>three</note>");
            XSDCollection collection = new XSDCollection();
            collection.insert(folder);
            form = new NETvalidator();
            // xsdCollection is private, so it is set by reflection instead of going through the
            // folder dialog.
            typeof(NETvalidator).GetField("xsdCollection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, collection);
            lbXML = (ListBox)Field("lbXML");
        }

        [TearDown]
        public void DeleteForm()
        {
            form.Dispose();
            Directory.Delete(folder, true);
        }

        private object Field(string name)
        {
            return typeof(NETvalidator).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Invokes a private event handler with the form as sender, the same way the designer
        /// wiring would.
        /// </summary>
        private void Call(string handler, EventArgs e)
        {
            typeof(NETvalidator).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, e });
        }

        /// <summary>
        /// Renders one list item into a 300x20 bitmap and looks for a strongly red pixel (R&gt;200,
        /// G&lt;80, B&lt;80), which the red brush for failed files (255,0,0) satisfies.
        /// </summary>
        private bool DrawsRed(int index)
        {
            using (Bitmap bitmap = new Bitmap(300, 20))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    Call("lbXML_DrawItem", new DrawItemEventArgs(graphics, lbXML.Font, new Rectangle(0, 0, 300, 20), index, DrawItemState.None));
                for (int x = 0; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        Color pixel = bitmap.GetPixel(x, y);
                        if (pixel.R > 200 && pixel.G < 80 && pixel.B < 80)
                            return true;
                    }
            }
            return false;
        }

        [Test]
        public void DrawItemOfEmptyListDrawsNothing()
        {
            // Index -1 is what an empty list passes; the handler must return after painting the
            // background.
            Assert.That(DrawsRed(-1), Is.False);
        }

        [Test]
        public void DropAddsOnlyXmlFiles()
        {
            // The .xsd drop must be ignored, because only paths whose last dot-separated part is
            // "xml" are added.
            Call("NETvalidator_DragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { "/tmp/note.xsd" }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            Call("NETvalidator_DragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { "/tmp/note.xml" }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));

            CollectionAssert.AreEqual(new[] { "/tmp/note.xml" }, lbXML.Items);
        }

        [Test]
        public void ValidateDrawsFailedFileRedUntilItPasses()
        {
            lbXML.Items.Add(Path.Combine(folder, "file.xml"));
            lbXML.SelectedIndex = 0;
            // Validating twice checks that the "$bad" prefix is stripped before the second run, so
            // it neither stacks nor reaches the log.
            Call("btnWaliduj_Click", EventArgs.Empty);
            Call("btnWaliduj_Click", EventArgs.Empty);

            Assert.That(DrawsRed(0) && DrawsRed(0), Is.True);
            StringAssert.DoesNotContain("$bad", ((RichTextBox)Field("rtxtLog")).Text);

            // Once the file is valid, the next run rewrites the item without the prefix, so it is
            // no longer drawn red.
            File.WriteAllText(Path.Combine(folder, "file.xml"), "<note>3</note>");
            Call("btnWaliduj_Click", EventArgs.Empty);
            Assert.That(DrawsRed(0), Is.False);
        }
    }
}
