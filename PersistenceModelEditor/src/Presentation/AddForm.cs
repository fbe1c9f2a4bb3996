using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;

namespace PersistenceModelEditor.Presentation
{
  /// <summary>
  /// Lists the namespaces, types and members of the model's assemblies with check boxes. What the
  /// model already holds is shown checked and cannot be unchecked.
  /// </summary>
  internal partial class AddForm : Form
  {
    private Model model;
    private readonly HashSet<TreeNode> existingNodes = new HashSet<TreeNode>();

    public AddForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The checked types and members that the model does not hold yet.
    /// </summary>
    internal int CheckedCount
    {
      get { return GetNewCheckedNodes().Count(); }
    }

    /// <summary>
    /// Adds the checked types and members. A checked member whose type is not in the model adds
    /// its type first. progress receives the number of items added so far.
    /// </summary>
    internal void AddNewTypesAndMembers(Action<int> progress)
    {
      int index = 0;
      foreach (TreeNode assemblyNode in tvTypes.Nodes)
      {
        AssemblyElement asm = (AssemblyElement)assemblyNode.Tag;
        foreach (TreeNode namespaceNode in assemblyNode.Nodes)
        {
          foreach (TreeNode typeNode in namespaceNode.Nodes)
          {
            List<TreeNode> members = typeNode.Nodes.Cast<TreeNode>().Where(IsNewChecked).ToList();
            if (!IsNewChecked(typeNode) && members.Count == 0)
              continue;
            IReflectedType type = (IReflectedType)typeNode.Tag;
            TypeElement typeElement = asm.FindTypeElement(type.FullName) ?? asm.AddType(type);
            if (IsNewChecked(typeNode))
              progress(++index);
            foreach (TreeNode memberNode in members)
            {
              IReflectedField field = memberNode.Tag as IReflectedField;
              if (field != null)
                model.AddNewField(typeElement, field.Name);
              else
                model.AddNewProperty(typeElement, ((IReflectedProperty)memberNode.Tag).Name);
              progress(++index);
            }
          }
        }
      }
    }

    /// <summary>
    /// Fills the tree. expandedNodes is a "\"-separated path below the model view's root; the
    /// nodes along it are expanded and the last one found is selected.
    /// </summary>
    internal void SetModel(Model model, string expandedNodes)
    {
      this.model = model;
      tvTypes.BeginUpdate();
      tvTypes.Nodes.Clear();
      existingNodes.Clear();
      foreach (AssemblyElement asm in model.Assemblies)
      {
        if (asm.ReflectedAssembly == null)
          continue;
        TreeNode assemblyNode = CreateNode(asm.DisplayName, "Assembly_", asm, false);
        tvTypes.Nodes.Add(assemblyNode);
        foreach (IGrouping<string, IReflectedType> group in asm.ReflectedAssembly.Types.OrderBy(t => t.FullName).GroupBy(t => t.Namespace))
        {
          TreeNode namespaceNode = CreateNode(group.Key, "Namespace_", null, false);
          assemblyNode.Nodes.Add(namespaceNode);
          foreach (IReflectedType type in group)
          {
            TypeElement typeElement = asm.FindTypeElement(type.FullName);
            string image = type.IsValueType ? (type.IsPublic ? "Structure" : "InternalStructure") : (type.IsPublic ? "Class" : "InternalClass");
            TreeNode typeNode = CreateNode(type.DisplayName, image, type, typeElement != null);
            SetCompliance(typeNode, type, type.IsValueType ? "" : "Warning");
            namespaceNode.Nodes.Add(typeNode);
            foreach (IReflectedField field in type.DeclaredFields.Where(f => !f.IsLiteral))
            {
              bool exists = typeElement != null && typeElement.Elements.Find<FieldElement>(field.Name) != null;
              TreeNode fieldNode = CreateNode(field.DisplayName, GetMemberImage(field, "Field"), field, exists);
              SetCompliance(fieldNode, field, "Warning");
              typeNode.Nodes.Add(fieldNode);
            }
            foreach (IReflectedProperty property in type.DeclaredProperties)
            {
              bool exists = typeElement != null && typeElement.Elements.Find<PropertyElement>(property.Name) != null;
              TreeNode propertyNode = CreateNode(property.DisplayName, GetMemberImage(property, "Property"), property, exists);
              SetCompliance(propertyNode, property, "Warning");
              typeNode.Nodes.Add(propertyNode);
            }
          }
        }
      }
      if (!string.IsNullOrEmpty(expandedNodes))
      {
        TreeNodeCollection nodes = tvTypes.Nodes;
        foreach (string text in expandedNodes.Split('\\'))
        {
          TreeNode node = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);
          if (node == null)
            break;
          node.Expand();
          tvTypes.SelectedNode = node;
          nodes = node.Nodes;
        }
      }
      tvTypes.EndUpdate();
    }

    private TreeNode CreateNode(string text, string imageKey, object tag, bool exists)
    {
      TreeNode node = new TreeNode(text);
      node.ImageKey = imageKey;
      node.SelectedImageKey = imageKey;
      node.Tag = tag;
      if (exists)
      {
        node.Checked = true;
        node.ForeColor = System.Drawing.SystemColors.GrayText;
        existingNodes.Add(node);
      }
      return node;
    }

    /// <summary>
    /// Public members use the plain images (Field is named PublicField), the others their access
    /// modifier's.
    /// </summary>
    private static string GetMemberImage(IReflectedDataMember member, string kind)
    {
      switch (member.AccessModifier)
      {
        case MemberAccessModifier.Public:
          return kind == "Field" ? "PublicField" : "Property";
        case MemberAccessModifier.Private:
          return "Private" + kind;
        case MemberAccessModifier.Internal:
          return "Internal" + kind;
        default:
          return "Protected" + kind;
      }
    }

    private IEnumerable<TreeNode> GetNewCheckedNodes()
    {
      foreach (TreeNode assemblyNode in tvTypes.Nodes)
        foreach (TreeNode namespaceNode in assemblyNode.Nodes)
          foreach (TreeNode typeNode in namespaceNode.Nodes)
          {
            if (IsNewChecked(typeNode))
              yield return typeNode;
            foreach (TreeNode memberNode in typeNode.Nodes)
              if (IsNewChecked(memberNode))
                yield return memberNode;
          }
    }

    private bool IsNewChecked(TreeNode node)
    {
      return node.Checked && !existingNodes.Contains(node);
    }

    /// <summary>
    /// An item that breaks the persistence rules shows its warning image and the reason.
    /// </summary>
    private static void SetCompliance(TreeNode node, IPersistenceRulesCompliance item, string warningSuffix)
    {
      if (item.CompliesPersistenceRules)
        return;
      string imageKey = node.ImageKey == "PublicField" ? "FieldWarning" : node.ImageKey + warningSuffix;
      node.ImageKey = imageKey;
      node.SelectedImageKey = imageKey;
      node.ToolTipText = item.RejectReason;
    }

    private void tvTypes_BeforeCheck(object sender, TreeViewCancelEventArgs e)
    {
      if (existingNodes.Contains(e.Node))
        e.Cancel = true;
    }

    private void tvTypes_AfterCheck(object sender, TreeViewEventArgs e)
    {
      // A check by the user is handed down to the children; those changes come back here with
      // the action Unknown and go on down.
      foreach (TreeNode child in e.Node.Nodes)
        if (!existingNodes.Contains(child))
          child.Checked = e.Node.Checked;
    }
  }
}
