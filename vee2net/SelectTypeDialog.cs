using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Veemix85.VeeDefs;

/// <summary>Lists the namespaces and public types of the engine's referenced assemblies, to pick a type.</summary>
public class SelectTypeDialog : Form
{
	public readonly TreeView Types = new TreeView();
	// The node the user selected last: Mono's TreeView gives the first selection back once the window is gone.
	private TreeNode m_chosen;

	public unsafe SelectTypeDialog(IntPtr assemblyRefs, string selectedDotNetPath)
	{
		Text = "Select .NET Type";
		Size = new Size(420, 460);
		Types.Dock = DockStyle.Fill;
		Types.HideSelection = false;
		Types.AfterSelect += (sender, e) => m_chosen = e.Node;
		for (vee.tagASSEMBLYINFO* record = (vee.tagASSEMBLYINFO*)assemblyRefs; record != null; record = record->pNext)
		{
			string file = new string(record->pszGuid != null ? record->pszFullAsmyLocation : record->pszAsmyLocation);
			Assembly assembly = Assembly.LoadFrom(file);
			TreeNode assemblyNode = Types.Nodes.Add(assembly.GetName().Name);
			foreach (Type type in assembly.GetExportedTypes())
			{
				string ns = type.Namespace ?? "";
				TreeNode nsNode = assemblyNode.Nodes[ns] ?? assemblyNode.Nodes.Add(ns, ns);
				TreeNode typeNode = nsNode.Nodes.Add(type.Name);
				typeNode.Tag = new[] { type.AssemblyQualifiedName, file };
				if (type.AssemblyQualifiedName == selectedDotNetPath || type.FullName == selectedDotNetPath)
					Types.SelectedNode = m_chosen = typeNode;
			}
		}
		Vee2Net.AddOkCancel(this, Types);
	}

	/// <summary>The chosen type's assembly-qualified name and its assembly's file, or null when no type is chosen.</summary>
	public string[] Chosen
	{
		get { return m_chosen == null ? null : m_chosen.Tag as string[]; }
	}
}
