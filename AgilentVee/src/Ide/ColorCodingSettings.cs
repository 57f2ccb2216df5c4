using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>
/// The colour coding of the engine's devices: a tree of named nodes, each with a colour name,
/// the engine's colour index and a colour. The user changes them in a dialog, and saves and
/// loads them as files.
/// </summary>
internal class ColorCodingSettings : IColorCodingSettings {

    /// <summary>A node of the tree and its colour.</summary>
    internal class Node {
        internal string Name;
        internal string ParentName;
        internal string ColorName;
        internal int ColorIndex;
        internal Color Color;
        internal Node Added;

        internal Node Copy() {
            return (Node)MemberwiseClone();
        }

        internal void SetColor(Node from) {
            ColorName = from.ColorName;
            ColorIndex = from.ColorIndex;
            Color = from.Color;
        }

        public override string ToString() {
            return ColorName + " (" + ColorIndex + ")";
        }
    }

    private readonly List<Node> m_nodes = new List<Node>();
    private readonly List<Node> m_changed = new List<Node>();
    private readonly UserSettings m_userSettings;
    private bool m_initialized;

    internal ColorCodingSettings(UserSettings userSettings) {
        m_userSettings = userSettings;
        DefaultFile = Path.Combine(userSettings.VeeUserFolderPath(), "ColorCoding.txt");
    }

    internal IList<Node> Nodes {
        get { return m_nodes; }
    }

    /// <summary>The file Export and Import offer first.</summary>
    internal string DefaultFile { get; set; }

    public bool IsCCTreeViewInitialized() {
        return m_initialized;
    }

    public void SetInitialized(bool initialized) {
        m_initialized = initialized;
    }

    public void AddNode(string name, string parentName, string colorName, int colorIndex, int r, int g, int b) {
        Node node = new Node { Name = name, ParentName = parentName, ColorName = colorName, ColorIndex = colorIndex, Color = Color.FromArgb(r, g, b) };
        node.Added = node.Copy();
        m_nodes.Add(node);
    }

    public void SetSelectedColor(string name, int colorIndex, int r, int g, int b) {
        Node node = Find(name);
        node.ColorIndex = colorIndex;
        node.Color = Color.FromArgb(r, g, b);
    }

    public void SetDeviceColor(string name, string colorName, int colorIndex, int r, int g, int b) {
        SetSelectedColor(name, colorIndex, r, g, b);
        Find(name).ColorName = colorName;
    }

    public void Clear() {
        m_nodes.Clear();
        m_changed.Clear();
        m_initialized = false;
    }

    /// <summary>
    /// Shows the tree in a dialog where the user picks the nodes' colours; on OK, records the
    /// nodes whose colour changed and tells whether any did.
    /// </summary>
    public bool Change() {
        List<Node> before = m_nodes.ConvertAll(node => node.Copy());
        m_changed.Clear();
        using (ColorCodingDialog dialog = new ColorCodingDialog(m_nodes)) {
            if (dialog.ShowDialog() != DialogResult.OK) {
                for (int i = 0; i < m_nodes.Count; i++) {
                    m_nodes[i].SetColor(before[i]);
                }
                return false;
            }
        }
        for (int i = 0; i < m_nodes.Count; i++) {
            if (m_nodes[i].ColorIndex != before[i].ColorIndex || m_nodes[i].Color != before[i].Color) {
                m_changed.Add(m_nodes[i]);
            }
        }
        return m_changed.Count > 0;
    }

    public int GetChangedCount() {
        return m_changed.Count;
    }

    public int GetChangedDeviceColorIndexAt(int index) {
        return m_changed[index].ColorIndex;
    }

    public string GetChangedDeviceNameAt(int index) {
        return m_changed[index].Name;
    }

    /// <summary>Gives every node back the colour it was added with.</summary>
    public void Reset() {
        foreach (Node node in m_nodes) {
            node.SetColor(node.Added);
        }
    }

    /// <summary>Saves the nodes' colours to a file the user names.</summary>
    public void Export() {
        using (SaveFileDialog dialog = new SaveFileDialog()) {
            dialog.FileName = DefaultFile;
            if (dialog.ShowDialog() == DialogResult.OK) {
                using (StreamWriter writer = new StreamWriter(dialog.FileName)) {
                    foreach (Node node in m_nodes) {
                        writer.WriteLine(String.Join("\t", node.Name, node.ColorName, node.ColorIndex, node.Color.ToArgb()));
                    }
                }
            }
        }
    }

    /// <summary>Loads the colours of the nodes a file the user names holds.</summary>
    public void Import() {
        using (OpenFileDialog dialog = new OpenFileDialog()) {
            dialog.FileName = DefaultFile;
            if (dialog.ShowDialog() == DialogResult.OK) {
                foreach (string line in File.ReadAllLines(dialog.FileName)) {
                    string[] fields = line.Split('\t');
                    Node node = m_nodes.Find(n => n.Name == fields[0]);
                    if (node != null) {
                        node.ColorName = fields[1];
                        node.ColorIndex = Int32.Parse(fields[2]);
                        node.Color = Color.FromArgb(Int32.Parse(fields[3]));
                    }
                }
            }
        }
    }

    public void WriteColorCoding(string name, string value) {
        m_userSettings.Write(name, value);
    }

    private Node Find(string name) {
        Node node = m_nodes.Find(n => n.Name == name);
        if (node == null) {
            throw new ArgumentException("No colour-coding node named " + name, "name");
        }
        return node;
    }
}
}
