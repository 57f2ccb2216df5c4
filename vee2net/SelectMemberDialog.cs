using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// Lists a type's public members (only the static ones for an IVI-COM driver), to pick one, with
/// the prefix the engine puts before it and, for a property, whether it is set.
/// </summary>
public class SelectMemberDialog : Form
{
	public readonly ListBox Members = new ListBox();
	public readonly TextBox Prefix = new TextBox();
	public readonly CheckBox IsSet = new CheckBox { Text = "Set the property" };

	public SelectMemberDialog(Type type, bool isIVICOM, MemberInfo selected)
	{
		Text = "Select Member of " + type.FullName;
		Size = new Size(420, 460);
		Members.Dock = DockStyle.Fill;
		BindingFlags flags = BindingFlags.Public | BindingFlags.Static | (isIVICOM ? 0 : BindingFlags.Instance);
		foreach (MemberInfo member in type.GetMembers(flags))
		{
			if (!(member is MethodInfo && ((MethodInfo)member).IsSpecialName) && !(member is Type))
			{
				Members.Items.Add(new MemberItem(member));
				if (member.Equals(selected))
					Members.SelectedIndex = Members.Items.Count - 1;
			}
		}
		Prefix.Dock = DockStyle.Top;
		IsSet.Dock = DockStyle.Top;
		Vee2Net.AddOkCancel(this, Members, IsSet, Prefix);
	}

	/// <summary>The chosen member, or null.</summary>
	public MemberInfo Chosen
	{
		get { return Members.SelectedItem == null ? null : ((MemberItem)Members.SelectedItem).Member; }
	}

	private class MemberItem
	{
		public readonly MemberInfo Member;

		public MemberItem(MemberInfo member)
		{
			Member = member;
		}

		public override string ToString()
		{
			return AssemblyReflector.Signature(Member, true);
		}
	}
}
