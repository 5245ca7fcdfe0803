/*
 * Windows Forms front end that loads XML Schema files from a folder tree into an XSDCollection,
 * gathers XML file paths into a list, and validates the selected file with an XMLValidator.
 * Validation refuses to run until the XSD button or menu item has set xsdCollection. Results go to
 * the log box, and a file with errors gets a "$bad" prefix on its list entry, which the owner-draw
 * handler strips and paints red.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.Schema;

namespace NETvalidator
{
    public class NETvalidator : Form
    {
        private IContainer components;
        private ListBox lbXSD;
        private ListBox lbXML;
        private Button btnXSD;
        private RichTextBox rtxtLog;
        private Button btnXML;
        private Button btnWaliduj;
        private Label label1;
        private Label label2;
        private Label label3;
        private CheckBox chckPrzyWalidacji;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem loadXSDFilesToolStripMenuItem;
        private ToolStripMenuItem loadXMLFilesToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        /// <summary>
        /// Schema set shared by every validation; null until a folder is chosen in btnXSD_Click,
        /// and replaced whole on each later load.
        /// </summary>
        private XSDCollection xsdCollection;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// creates programmers interface - buttons, textboxes, etc.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbXSD = new System.Windows.Forms.ListBox();
            this.lbXML = new System.Windows.Forms.ListBox();
            this.btnXSD = new System.Windows.Forms.Button();
            this.rtxtLog = new System.Windows.Forms.RichTextBox();
            this.btnXML = new System.Windows.Forms.Button();
            this.btnWaliduj = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.chckPrzyWalidacji = new System.Windows.Forms.CheckBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadXSDFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadXMLFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbXSD
            // 
            this.lbXSD.FormattingEnabled = true;
            this.lbXSD.Location = new System.Drawing.Point(12, 54);
            this.lbXSD.Name = "lbXSD";
            this.lbXSD.Size = new System.Drawing.Size(363, 173);
            this.lbXSD.TabIndex = 0;
            // 
            // lbXML
            // 
            this.lbXML.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbXML.FormattingEnabled = true;
            this.lbXML.Location = new System.Drawing.Point(381, 54);
            this.lbXML.Name = "lbXML";
            this.lbXML.Size = new System.Drawing.Size(315, 173);
            this.lbXML.TabIndex = 0;
            this.lbXML.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbXML_DrawItem);
            this.lbXML.SelectedIndexChanged += new System.EventHandler(this.lbXML_SelectedIndexChanged);
            // 
            // btnXSD
            // 
            this.btnXSD.Location = new System.Drawing.Point(12, 233);
            this.btnXSD.Name = "btnXSD";
            this.btnXSD.Size = new System.Drawing.Size(96, 23);
            this.btnXSD.TabIndex = 1;
            this.btnXSD.Text = "Load XSD files";
            this.btnXSD.UseVisualStyleBackColor = true;
            this.btnXSD.Click += new System.EventHandler(this.btnXSD_Click);
            // 
            // rtxtLog
            // 
            this.rtxtLog.Location = new System.Drawing.Point(702, 54);
            this.rtxtLog.Name = "rtxtLog";
            this.rtxtLog.Size = new System.Drawing.Size(479, 229);
            this.rtxtLog.TabIndex = 2;
            this.rtxtLog.Text = "";
            // 
            // btnXML
            // 
            this.btnXML.Location = new System.Drawing.Point(12, 262);
            this.btnXML.Name = "btnXML";
            this.btnXML.Size = new System.Drawing.Size(96, 23);
            this.btnXML.TabIndex = 1;
            this.btnXML.Text = "Load XML";
            this.btnXML.UseVisualStyleBackColor = true;
            this.btnXML.Click += new System.EventHandler(this.btnXML_Click);
            // 
            // btnWaliduj
            // 
            this.btnWaliduj.Location = new System.Drawing.Point(381, 233);
            this.btnWaliduj.Name = "btnWaliduj";
            this.btnWaliduj.Size = new System.Drawing.Size(315, 50);
            this.btnWaliduj.TabIndex = 1;
            this.btnWaliduj.Text = "Validate!";
            this.btnWaliduj.UseVisualStyleBackColor = true;
            this.btnWaliduj.Click += new System.EventHandler(this.btnWaliduj_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "List of XSD files";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(378, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Choose XML file from list:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(699, 38);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(25, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Log";
            // 
            // chckPrzyWalidacji
            // 
            this.chckPrzyWalidacji.AutoSize = true;
            this.chckPrzyWalidacji.Location = new System.Drawing.Point(216, 239);
            this.chckPrzyWalidacji.Name = "chckPrzyWalidacji";
            this.chckPrzyWalidacji.Size = new System.Drawing.Size(159, 17);
            this.chckPrzyWalidacji.TabIndex = 4;
            this.chckPrzyWalidacji.Text = "Clean LOG before validation";
            this.chckPrzyWalidacji.UseVisualStyleBackColor = true;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1193, 24);
            this.menuStrip1.TabIndex = 5;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadXSDFilesToolStripMenuItem,
            this.loadXMLFilesToolStripMenuItem,
            this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // loadXSDFilesToolStripMenuItem
            // 
            this.loadXSDFilesToolStripMenuItem.Name = "loadXSDFilesToolStripMenuItem";
            this.loadXSDFilesToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.loadXSDFilesToolStripMenuItem.Text = "Load XSD files";
            this.loadXSDFilesToolStripMenuItem.Click += new System.EventHandler(this.btnXSD_Click);
            // 
            // loadXMLFilesToolStripMenuItem
            // 
            this.loadXMLFilesToolStripMenuItem.Name = "loadXMLFilesToolStripMenuItem";
            this.loadXMLFilesToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.loadXMLFilesToolStripMenuItem.Text = "Load XML files";
            this.loadXMLFilesToolStripMenuItem.Click += new System.EventHandler(this.btnXML_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // NETvalidator
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1193, 302);
            this.Controls.Add(this.chckPrzyWalidacji);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rtxtLog);
            this.Controls.Add(this.btnWaliduj);
            this.Controls.Add(this.btnXML);
            this.Controls.Add(this.btnXSD);
            this.Controls.Add(this.lbXML);
            this.Controls.Add(this.lbXSD);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "NETvalidator";
            this.Text = "Masakrycznie prosty walidator XML zrobiony w godzinę";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.NETvalidator_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.NETvalidator_DragEnter);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public NETvalidator()
        {
            InitializeComponent();
            this.Text = "N(i)ETvalidator";
        }
        /// <summary>
        /// Function, that loads XML Schemas from the root directory.
        /// We recall them at XML validations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnXSD_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();
            DialogResult result = folder.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                // Clearing the list and starting a new collection keeps schemas from an earlier
                // folder from mixing with the new ones.
                this.lbXSD.Items.Clear();
                this.xsdCollection = new XSDCollection();
                try
                {
                    // Throws XSDException when the folder is missing or has neither subfolders nor
                    // top-level .xsd files; read and compile errors go to BugList instead and are
                    // logged below.
                    xsdCollection.insert(folder.SelectedPath);

                    rtxtLog.Text += "Loading XML Schema files.\n";
                    foreach (var bugLine in xsdCollection.BugList)
                        rtxtLog.Text += bugLine + "\n";

                    foreach (var file in xsdCollection.FileList)
                        lbXSD.Items.Add(file);
                }
                catch (XSDException exp)
                {
                    MessageBox.Show(exp.Message);
                }
                rtxtLog.Text += "Loading completed.\n";
            }
        }

        private void btnXML_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();
            DialogResult result = folder.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                // Paths are appended to what is already listed, so picking the same folder twice
                // lists its files twice.
                this.checkFiles(new DirectoryInfo(folder.SelectedPath));
            }
        }

        /// <summary>
        /// Recursively adds the full path of every *.xml file under d, depth first, with a folder's
        /// own files before those of its subfolders.
        /// </summary>
        private void checkFiles(DirectoryInfo d)
        {
            foreach (var file in d.GetFiles("*.xml"))
            {
                lbXML.Items.Add(file.FullName);
            }
            foreach (var dir in d.GetDirectories())
            {
                // A subfolder that cannot be read is skipped so the rest of the tree is still
                // scanned.
                try
                {
                    this.checkFiles(dir);
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        private void btnWaliduj_Click(object sender, EventArgs e)
        {
            if (xsdCollection == null)
            {
                MessageBox.Show("First you have to load XML Schema files");
                return;
            }
            else
            {
                if (lbXML.Items.Count != 0 && lbXML.SelectedIndex != -1)
                {
                    // A new validator per click keeps its BugList limited to this file.
                    XMLValidator validator = new XMLValidator();
                    string file = lbXML.SelectedItem.ToString();
                    // An entry may carry the 4-character "$bad" marker from an earlier run, e.g.
                    // "$badC:\x\a.xml" becomes "C:\x\a.xml", so the real path reaches the
                    // validator.
                    if (file.StartsWith("$bad"))
                        file = file.Substring(4);

                    if (chckPrzyWalidacji.Checked)
                    {
                        rtxtLog.Text = "";
                    }

                    validator.validate(xsdCollection, file);

                    rtxtLog.Text += "Checking propriety of XML files " + file + "\n";
                    foreach (var error in validator.BugList)
                        rtxtLog.Text += error + "\n";

                    // Rewriting the item records the latest result and makes the list redraw it,
                    // so a file that now passes loses its red colour.
                    lbXML.Items[lbXML.SelectedIndex] = (validator.BugList.Count != 0 ? "$bad" : "") + file;
                }
                else
                {
                    MessageBox.Show("You have to select XML file from the list first.");
                }
            }
        }
        /// <summary>
        /// This function draws a 'bad' file to red, and clicked file to white.
        /// </summary>
        private void lbXML_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The background is drawn first so the selection highlight shows even when there is no
            // item to paint (negative index).
            e.DrawBackground();
            if (e.Index < 0)
                return;
            Brush myBrush = SystemBrushes.ControlText;
            Font myFont = e.Font;
            string text = lbXML.Items[e.Index].ToString();
            // Marked entries are shown without the marker, in red, and bold when selected;
            // unmarked selected entries use the highlight text colour.
            if (text.StartsWith("$bad"))
            {
                text = text.Substring(4);
                myBrush = Brushes.Red;
                if ((e.State & DrawItemState.Selected) > 0)
                {
                    myFont = new Font(myFont.FontFamily, myFont.Size, FontStyle.Bold);
                }
            }
            else if((e.State & DrawItemState.Selected) > 0)
            {
                myBrush = SystemBrushes.HighlightText;
            }

            e.Graphics.DrawString(text, myFont, myBrush, e.Bounds);
        }

        private void lbXML_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void NETvalidator_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped file is used.
            Array result = (Array)e.Data.GetData(DataFormats.FileDrop);
            string f = result.GetValue(0).ToString();
            string[] parts = f.Split('.');
            // The text after the last dot must be exactly "xml": "C:\d\a.b.xml" splits into
            // "C:\d\a", "b", "xml" and is added, while "a.XML" is not.
            if (parts[parts.Length-1] == "xml")
            {
                lbXML.Items.Add(f);
            }
        }

        private void NETvalidator_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Without the Copy effect the drop is refused and DragDrop never fires.
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormAbout f = new FormAbout();
            f.Show(this);
        }
    }
}
