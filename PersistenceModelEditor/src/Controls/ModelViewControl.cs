/*
 * Shows a persistence model in an owner-drawn tree: a root node for the model, one node per
 * assembly with a References folder listing its referenced assemblies, and nested nodes for
 * namespaces, types, fields and properties. Each element node carries its ModelElement in Tag and
 * is registered by id in nodesById. Setting Model syncs the language combo and display radio
 * buttons, rebuilds the tree through Populate and PopulateElement, and subscribes to the model's
 * Changed event, whose handler refreshes the error list, node texts and images, and command states
 * through OnModelChanged. The Tasks links, context menu and drag-and-drop call action methods,
 * most of which change the model while ignoreChangedHandler is set, often inside an undo scope and
 * a wait cursor, and then repopulate or refresh once. BeginUpdate and EndUpdate nest through a
 * counter, so only the outermost pair suspends tree painting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;
using System.IO;
using PersistenceModelEditor.Presentation;
using FENLEVIA.Karvonite.PersistenceBoundaries;
using System.Drawing;

namespace PersistenceModelEditor.Controls
{
    public partial class ModelViewControl : UserControl
    {
        /// <summary>
        /// Search nodes
        /// </summary>
        private readonly HashSet<TreeNode> searchedHashSet = new HashSet<TreeNode>();
        /// <summary>
        /// Hits of the last SearchNodes call, in the order the tree yielded them, so
        /// SelectSearchedItem can step through them by index. The hash set above holds the same
        /// nodes so that PaintSearchHit can test membership directly, and both are cleared together
        /// at the start of each search.
        /// </summary>
        private readonly List<TreeNode> searchedList = new List<TreeNode>();

        /// <summary>
        /// The values follow the key order given to imageList1 in InitializeComponent. Members
        /// after Assembly = 3 take consecutive values, so UnavailableAssembly is 4, PublicClass is
        /// 7 and UnavailableReferenceAssembly is 25. Inserting or reordering a member shifts every
        /// later value, and nodes would then show the wrong icons.
        /// </summary>
        enum ImageIndex
        {
            BrokenImage = 0,
            Model = 1,
            SystemAssembly = 2,
            Assembly = 3,
            UnavailableAssembly,
            Namespace,
            UnavailableNamespace,
            PublicClass,
            InternalClass,
            UnavailableClass,
            PublicStruct,
            InternalStruct,
            UnavailableStruct,
            PrivateField,
            ProtectedField,
            InternalField,
            PublicField,
            UnavailableField,
            PrivateProperty,
            ProtectedProperty,
            InternalProperty,
            PublicProperty,
            UnavailableProperty,
            References,
            ReferencedAssembly,
            UnavailableReferenceAssembly
        }

        /// <summary>
        /// Rectangle of SystemInformation.DragSize centred on the left-button MouseDown point.
        /// MouseMove starts a drag only after the pointer leaves it, and Rectangle.Empty means that
        /// no drag is pending.
        /// </summary>
        Rectangle dragBox;
        /// <summary>
        /// Element under the last left-button press on an element node. While it is non-null,
        /// AfterSelect ignores selections that were not made by the mouse. MouseUp and a completed
        /// drop clear it.
        /// </summary>
        ModelElement dragElement;
        /// <summary>
        /// While true, the handler attached in the Model setter skips OnModelChanged. Actions can
        /// then make several model changes and refresh the view once at the end.
        /// </summary>
        bool ignoreChangedHandler;
        /// <summary>
        /// lastX and lastY hold the last MouseDown position, which is used for the hit test there.
        /// </summary>
        int lastX;
        int lastY;
        Model model;
        /// <summary>
        /// Maps element Id to its tree node. PopulateElement fills it, Populate clears it, and
        /// CleanUpNodesDictionary prunes it. The root node, References folders and reference nodes
        /// are never in it, so FindNode and RefreshNodes see element nodes only.
        /// </summary>
        Dictionary<int, TreeNode> nodesById = new Dictionary<int, TreeNode>();
        /// <summary>
        /// Node of the last element found with Selected set during a Populate pass. Populate uses
        /// it to restore the selection after a rebuild.
        /// </summary>
        TreeNode nodeToSelect;
        /// <summary>
        /// Nesting depth of BeginUpdate calls. Only the transitions between 0 and 1 touch the tree.
        /// </summary>
        int updateCounter;
        /// <summary>
        /// These two strings are both the combo items and the values
        /// comboLanguage_SelectedIndexChanged compares the combo's Text against.
        /// </summary>
        const string LanguageCSharp = "C#";
        const string LanguageVisualBasic = "Visual Basic";

        public ModelViewControl()
        {

            InitializeComponent();
            // Items are added in this order, so index 0 is C# and index 1 is Visual Basic, which
            // the Model setter relies on.
            if (!DesignMode)
            {
                comboLanguage.Items.Add(LanguageCSharp);
                comboLanguage.Items.Add(LanguageVisualBasic);
            }
            // With no model yet, this only disables the Tasks and View Options panel.
            UpdateCommands();
        }

        /// <summary>
        /// Assigning replaces the whole view. A null model clears the tree and removes the context
        /// menu.
        /// </summary>
        internal Model Model
        {
            get { return model; }
            set
            {
                // The field is assigned before the combo is touched, so a SelectedIndexChanged
                // raised by the next lines already sees the new model.
                model = value;
                if (model != null)
                {
                    // Any language other than CSharp maps to index 1, Visual Basic. If the index
                    // actually changes, comboLanguage_SelectedIndexChanged runs and writes the
                    // language back and reloads the model.
                    if (model.Language == Language.CSharp)
                    {
                        comboLanguage.SelectedIndex = 0;
                    }
                    else
                    {
                        comboLanguage.SelectedIndex = 1;
                    }
                    // Setting Checked from code does not raise the radio buttons' Click event, so
                    // this restores the option without the reload that rbViewDisplayName_Click
                    // performs.
                    switch (model.MemberDisplayFormat)
                    {
                        case MemberDisplayFormat.Name:
                            rbViewDisplayName.Checked = true;
                            break;
                        case MemberDisplayFormat.NameAndType:
                            rbViewDisplayNameAndType.Checked = true;
                            break;
                        case MemberDisplayFormat.FullSignature:
                            rbViewDisplayFullSignature.Checked = true;
                            break;
                    }
                }
                // Populate runs even for a null model, which leaves the tree empty and clears the
                // error list.
                Populate();
                tvModel.ContextMenuStrip = value == null ? null : cmsModelView;
                if (model != null)
                {
                    // Changes that arrive while no action has set ignoreChangedHandler, such as a
                    // rename, refresh errors, images and commands without rebuilding the tree.
                    model.Changed += delegate(object sender, EventArgs e)
                    {
                        if (!ignoreChangedHandler)
                            OnModelChanged();
                    };
                }
            }
        }

        /// <summary>
        /// Drops the ids of elements that the model no longer finds, such as a deleted element, so
        /// that FindNode and RefreshNodes do not reach detached nodes.
        /// </summary>
        void CleanUpNodesDictionary()
        {
            // Keys are collected first, because removing entries from a Dictionary while
            // enumerating its Keys throws InvalidOperationException.
            List<int> keysToDelete = new List<int>();
            foreach (int key in nodesById.Keys)
            {
                if (model.FindElement(key) == null)
                    keysToDelete.Add(key);
            }
            keysToDelete.ForEach(delegate(int id)
            {
                nodesById.Remove(id);
            });
        }

        /// <summary>
        /// Add-Assembly ActionLink handler
        /// </summary>
        internal void DoAddAnAssemblyAction()
        {
            // A null or empty path means that the dialog was cancelled, and nothing changes.
            string path = Dialogs.OpenComponentFileDialog(model, "Add Assembly");
            if (!string.IsNullOrEmpty(path))
            {
                // The Changed handler is muted during the add; the error list is then populated
                // explicitly once the assembly is in the model.
                ignoreChangedHandler = true;
                IDE.MainForm.BeginWait("Adding assembly...");
                BeginUpdate();
                try
                {
                    AssemblyElement assembly = model.AddNewAssembly(path);
                    errorListControl1.Populate(this, model);
                    // Adds the new assembly and its subtree under the root node and selects it.
                    AddModelElement(assembly);
                }
                finally
                {
                    // Sort, EndUpdate, EndWait and the flag reset run even if AddNewAssembly
                    // throws, so the update counter and the wait state stay balanced.
                    Sort();
                    EndUpdate();
                    IDE.MainForm.EndWait();
                    ignoreChangedHandler = false;
                }
            }
        }

        /// <summary>
        /// Add-Type ActionLink handler
        /// </summary>
        internal void DoAddTypesAndMembersAction()
        {
            // With no root elements, the user is offered an assembly instead. The method then
            // returns without opening AddForm, even after an assembly is added, so the command
            // must be started again.
            if (model.RootElements.Count() == 0)
            {
                if (Dialogs.RequestConfirmation("The persistence model has no assemblies yet. Do you want to add an assembly now?") == DialogResult.No)
                    return;
                DoAddAnAssemblyAction();
                return;
            }
            // The selected node's path minus the root text and one separator. For example, a root
            // "Persistence Model" (17 characters) and a path "Persistence Model\MyAsm\NS" give
            // "MyAsm\NS" after removing 18 characters.
            string expandedNodes = this.SelectedElement != null ? tvModel.SelectedNode.FullPath : null;
            if (expandedNodes != null)
                expandedNodes = expandedNodes.Remove(0, this.tvModel.Nodes[0].Text.Length + 1);

            AddForm addForm = new AddForm();
            addForm.SetModel(this.model, expandedNodes);

            if (addForm.ShowDialog() == DialogResult.OK)
            {
                int count = addForm.CheckedCount;
                // Nothing was checked, so the model is left untouched and no undo scope is opened.
                if (count == 0)
                    return;
                ignoreChangedHandler = true;
                IDE.MainForm.BeginWait("Adding...");
                // Everything AddNewTypesAndMembers adds falls into this single undo scope, so one
                // Undo removes the whole batch.
                model.UndoEngine.BeginUndoScope("Add Types and Members");
                BeginUpdate();
                addForm.AddNewTypesAndMembers(delegate(int index)
                {
                    // Integer percentage of count. For example, index 3 of 8 gives 300 / 8 = 37,
                    // shown as "Adding...37%".
                    IDE.MainForm.SetAction(string.Format("Adding...{0}%", index * 100 / count));
                });
                model.UndoEngine.EndUndoScope();
                // The tree is rebuilt from the model rather than patched, so every added type and
                // member gets a node and a nodesById entry.
                Populate();
                EndUpdate();
                IDE.MainForm.EndWait();
                ignoreChangedHandler = false;
            }
        }

        /// <summary>
        /// Assembly Location... handler
        /// </summary>
        void DoAssemblyLocationAction()
        {
            // The form changes the assembly with the Changed handler muted. OK means the location
            // changed, and the reload runs only after the flag is reset.
            bool needReload = false;
            ignoreChangedHandler = true;
            try
            {
                AssemblyLocationForm form = new AssemblyLocationForm();
                form.SetAssembly(this.SelectedElement as AssemblyElement);
                needReload = form.ShowDialog() == DialogResult.OK;
            }
            finally { ignoreChangedHandler = false; }
            if (needReload)
                DoReloadAssembliesAction();
        }

        internal void DoConfigureReferencePathsAction()
        {
            // The dialog edits the model's reference paths directly, and nothing is refreshed
            // afterwards.
            ReferencePathsForm form = new PersistenceModelEditor.Presentation.ReferencePathsForm();
            form.Model = model;
            form.ShowDialog();
        }

        void DoDeleteAction()
        {
            // Assumes a selected element: UpdateCommands enables Delete, and with it the Delete
            // shortcut, only then.
            ModelElement element = this.SelectedElement;
            string text = string.Format("'{0}' will be deleted permanently.", element.DisplayName);
            if (Dialogs.ConfirmDelete(text) == DialogResult.Yes)
            {
                ignoreChangedHandler = true;
                BeginUpdate();
                try
                {
                    // The element leaves the model first, then its node leaves the tree.
                    // CleanUpNodesDictionary then drops every id the model no longer finds.
                    element.Remove();
                    tvModel.SelectedNode.Remove();
                    CleanUpNodesDictionary();
                    UpdateCommands();
                }
                finally
                {
                    // Runs even if removal fails: one refresh of the errors, images and commands
                    // for the whole deletion, because the Changed handler was muted.
                    OnModelChanged();
                    EndUpdate();
                    ignoreChangedHandler = false;
                }
            }
        }

        /// <summary>
        /// Go To Class Base Type handler
        /// </summary>
        void DoGotoBaseTypeAction()
        {
            // Reached only from tsmiGoto_Click with a ClassElement selected, so the cast is not
            // null here. A type that was not reflected, or one with no base type, gets a message
            // instead.
            ClassElement classElement = this.SelectedElement as ClassElement;
            if (classElement.ReflectedType == null || classElement.ReflectedType.BaseType == null)
            {
                Dialogs.ShowMessage("Cannot navigate to base type.", MessageBoxIcon.Error);
                return;
            }
            GotoType(classElement.ReflectedType.BaseType);
        }

        /// <summary>
        /// Go To Field Type handler
        /// </summary>
        void DoGotoFieldTypeAction()
        {
            // Called only with a FieldElement selected. Without a reflected field there is no type
            // to go to.
            FieldElement field = this.SelectedElement as FieldElement;
            if (field.ReflectedField == null)
            {
                Dialogs.ShowMessage("Cannot navigate to field type.", MessageBoxIcon.Error);
                return;
            }
            GotoType(field.ReflectedField.FieldType);
        }

        /// <summary>
        /// Go To Property Type handler
        /// </summary>
        void DoGotoPropertyTypeAction()
        {
            // Called only with a PropertyElement selected. Without a reflected property there is
            // no type to go to.
            PropertyElement property = this.SelectedElement as PropertyElement;
            if (property.ReflectedProperty == null)
            {
                Dialogs.ShowMessage("Cannot navigate to property type.", MessageBoxIcon.Error);
                return;
            }
            GotoType(property.ReflectedProperty.PropertyType);
        }

        void DoPromoteToFieldAction()
        {
            // The model swaps the property for a field with the same name. The existing node is
            // reused by swapping its Tag, so its place and children stay. Its text and image are
            // then redrawn, and the rename dialog opens.
            FieldElement field = model.PromoteToField(this.SelectedElement as PropertyElement, this.SelectedElement.Name);
            tvModel.SelectedNode.Tag = field;
            Select(field);
            RefreshNode(tvModel.SelectedNode);
            UpdateCommands();
            DoRenameAction();
        }

        void DoPromoteToPropertyAction()
        {
            // The field-to-property counterpart of DoPromoteToFieldAction: same node reuse,
            // refresh and rename prompt.
            PropertyElement property = model.PromoteToProperty(this.SelectedElement as FieldElement, this.SelectedElement.Name);
            tvModel.SelectedNode.Tag = property;
            Select(property);
            RefreshNode(tvModel.SelectedNode);
            UpdateCommands();
            DoRenameAction();
        }

        internal void DoRedoChangesAction()
        {
            IDE.MainForm.BeginWait("Redoing changes...");
            try
            {
                // Redo can touch any part of the model, so the whole tree is rebuilt. EndWait runs
                // in the finally block even if Redo throws.
                model.UndoEngine.Redo();
                Populate();
            }
            finally { IDE.MainForm.EndWait(); }
        }

        internal void DoReloadAssembliesAction()
        {
            IDE.MainForm.BeginWait("Reloading assemblies...");
            try
            {
                // The model re-reads its assemblies, and Populate rebuilds the tree from the
                // result. The language combo and display format options go through this path too.
                model.Reload();
                Populate();
            }
            finally { IDE.MainForm.EndWait(); }
        }

        void DoRenameAction()
        {
            //Rename
            RenameForm renameForm = new RenameForm();
            // The callback returns true when the name is already used (after warning the user),
            // and false once the rename has been applied.
            renameForm.ShowDialog(this.SelectedElement.Name,
                delegate(string name)
                {
                    bool result = this.SelectedElement.NameExists(name);
                    if (result)
                    {
                        string message = string.Format("The name '{0}' is already in use.", name);
                        Dialogs.ShowMessage(message, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        this.SelectedElement.Name = name;
                        // The text is set at once, then RefreshNodes recomputes every element
                        // node, and OnSelect rebuilds the tooltip and command states for the
                        // renamed element.
                        tvModel.SelectedNode.Text = this.SelectedElement.DisplayName;

                        RefreshNodes();
                        OnSelect();
                    }
                    return result;
                });
        }

        internal void DoSelectPlatformsAction()
        {
            // The Changed handler is muted while the dialog runs. The view refreshes once, and
            // only if the dialog returns OK.
            ignoreChangedHandler = true;
            PlatformManagerForm platformManagerForm = new PlatformManagerForm();
            if (platformManagerForm.ShowDialog() == DialogResult.OK)
            {
                OnModelChanged();
            }
            ignoreChangedHandler = false;
        }

        internal void DoUndoChangesAction()
        {
            IDE.MainForm.BeginWait("Undoing changes...");
            try
            {
                // Like Redo, Undo can change any part of the model, hence the full Populate.
                model.UndoEngine.Undo();
                Populate();
            }
            finally
            {
                IDE.MainForm.EndWait();
            }
        }

        /// <summary>
        /// Builds the element's subtree through PopulateElement. Only a top-level element, one with
        /// no parent, is attached here under the root. A nested element was already added to its
        /// parent's node.
        /// </summary>
        private void AddModelElement(ModelElement modelElement)
        {
            TreeNode elementNode = null;
            BeginUpdate();
            try
            {
                elementNode = PopulateElement(modelElement);
                if (modelElement.Parent == null)
                {
                    tvModel.Nodes[0].Nodes.Add(elementNode);
                }
                if (modelElement is AssemblyElement)
                {
                    // A new assembly is selected and scrolled into view.
                    tvModel.SelectedNode = elementNode;
                    elementNode.EnsureVisible();
                }
            }
            finally { EndUpdate(); }
        }

        /// <summary>
        /// Switching to Normal draw mode keeps tvModelView_DrawNode out of bulk changes, and the
        /// outermost EndUpdate restores OwnerDrawText. For example, Populate calls Sort: the
        /// counter goes 1, 2, 1, and only the outer pair toggles.
        /// </summary>
        private void BeginUpdate()
        {
            updateCounter++;
            if (updateCounter == 1)
            {
                tvModel.BeginUpdate();
                tvModel.DrawMode = TreeViewDrawMode.Normal;
            }
        }

        /// <summary>
        /// Assemblies, the model root and reference nodes cannot be renamed. Only namespaces,
        /// types, fields and properties can.
        /// </summary>
        bool CanRename(ModelElement element)
        {
            return element is NamespaceElement || element is TypeElement ||
                element is FieldElement || element is PropertyElement;
        }

        /// <summary>
        /// An assembly node starts with an empty References folder as its first child, which
        /// RefreshNode fills. RefreshNode also sets the text and image of every element node.
        /// </summary>
        TreeNode CreateElementNode(ModelElement element)
        {
            TreeNode node = new TreeNode();
            node.Tag = element;
            AssemblyElement assemblyElement = element as AssemblyElement;
            if (assemblyElement != null)
            {
                node.Nodes.Add(CreateNode("References", (int)ImageIndex.References, null));
            }
            RefreshNode(node);
            return node;
        }

        private TreeNode CreateNode(string text, int imageIndex, object tag)
        {
            // The same index is used for the normal and selected image, so the icon stays the same
            // when the node is selected.
            TreeNode node = new TreeNode(text, imageIndex, imageIndex);
            node.Tag = tag;
            return node;
        }

        /// <summary>
        /// A call with the counter already at 0 is ignored, so the counter never goes negative and
        /// an unmatched EndUpdate cannot restart painting twice.
        /// </summary>
        private void EndUpdate()
        {
            if (updateCounter > 0)
            {
                updateCounter--;
                if (updateCounter == 0)
                {
                    tvModel.EndUpdate();
                    tvModel.DrawMode = TreeViewDrawMode.OwnerDrawText;
                }
            }
        }

        TreeNode FindNode(ModelElement element)
        {
            return FindNode(element.Id);
        }

        /// <summary>
        /// Returns null for ids that are not in nodesById, which FindNode(element) passes on.
        /// </summary>
        TreeNode FindNode(int id)
        {
            TreeNode node = null;
            nodesById.TryGetValue(id, out node);
            return node;
        }

        DataObject GetDataObject(ModelElement element)
        {
            DataObject result = new DataObject();
            // The element is stored under the ModelElement type format, which DragOver and
            // DragDrop read back with the same type.
            result.SetData(typeof(ModelElement), element);
            return result;
        }

        void GotoType(IReflectedType type)
        {
            string text;
            TypeElement typeElement;

            // A collection goes to its item type. A dictionary asks the user to pick its key or
            // value type, and cancelling aborts. Other kinds keep the type as given.
            switch (type.PersistableTypeKind)
            {
                case TypeKind.Collection:
                    type = type.CollectionItemType;
                    break;
                case TypeKind.Dictionary:
                    SelectTypeForm selectForm = new SelectTypeForm();
                    selectForm.SetTypes(new IReflectedType[] { type.DictionaryKeyType, type.DictionaryValueType });
                    if (selectForm.ShowDialog() == DialogResult.OK)
                        type = selectForm.SelectedType;
                    else
                        return;
                    break;
            }

            // Types from mscorlib are refused with an explanation before any model lookup.
            if (type.AssemblyName == "mscorlib")
            {
                text = string.Format("Cannot navigate to destination type '{0}'.\nTypes declared in the mscorlib assembly cannot be added to the persistence model. \n\nMost of the basic primitive CLR types are implicitly declared as predefined types.",
                    type.FullDisplayName);
                Dialogs.ShowMessage(text, MessageBoxIcon.Information);
                return;
            }

            // A type already in the model is selected by id. Otherwise the user is offered the
            // chance to add it.
            typeElement = model.FindTypeElement(type);
            if (typeElement != null)
            {
                Select(typeElement.Id);
            }
            else
            {
                ResolveMissingType(type);
            }
        }

        /// <summary>
        /// Builds the selected node's tooltip, one line each: the assembly path and full name, the
        /// class's base type, and the first error as "[level] message". For example, a Warning
        /// "Missing key" gives "[Warning] Missing key".
        /// </summary>
        void OnSelect()
        {
            UpdateCommands();

            StringBuilder sb = new StringBuilder();
            if (this.SelectedElement != null)
            {
                AssemblyElement assemblyElement = this.SelectedElement as AssemblyElement;
                if (assemblyElement != null)
                {
                    sb.AppendLine(assemblyElement.Path);
                    if (assemblyElement.ReflectedAssembly != null)
                        sb.AppendLine(assemblyElement.ReflectedAssembly.AssemblyName.ToString());
                }
                ClassElement classElement = this.SelectedElement as ClassElement;
                if (classElement != null && classElement.ReflectedType != null && classElement.ReflectedType.BaseType != null)
                {
                    sb.AppendLine("Inherits from: " + classElement.ReflectedType.BaseType.FullDisplayName);
                }
                if (this.SelectedElement.Errors.Count > 0)
                {
                    ModelElementError error = this.SelectedElement.Errors[0];
                    sb.AppendLine(string.Format("[{0}] {1}", error.ErrorLevel, error.Message));

                    // Keeps the error list's selection on the element's first error.
                    errorListControl1.SelectedError = this.SelectedElement.Errors[0];
                }
                tvModel.SelectedNode.ToolTipText = sb.ToString();
            }
        }

        void Populate()
        {
            // Population can be requested after the tree is disposed, and then nothing is done.
            if (tvModel.IsDisposed)
                return;
            BeginUpdate();
            try
            {
                // The dictionary is cleared together with the nodes, because PopulateElement's Add
                // throws on an id that is already present.
                nodeToSelect = null;
                tvModel.Nodes.Clear();
                nodesById.Clear();

                // changing the memberdisplay format also reloads the assemblies, so
                // it is possible that for a brief instance we have no model
                if (model == null)
                    return;

                // The root's Tag is the model itself, and its tooltip shows the file name and the
                // default platform.
                TreeNode root = CreateNode("Persistence Model", (int)ImageIndex.Model, this.model);
                root.ToolTipText = model.FileName + "\nDefault platform: " + TargetPlatform.GetPlatform(model.DefaultPlatformId).Description;
                tvModel.Nodes.Add(root);

                foreach (AssemblyElement assemblyElement in model.GetElements(typeof(AssemblyElement)))
                {
                    TreeNode assemblyNode = PopulateElement(assemblyElement);
                    // Stops population. The finally block still refreshes and balances the update
                    // count.
                    if (assemblyNode == null)
                        return;
                    root.Nodes.Add(assemblyNode);
                    // Selection is reapplied after each assembly. The final result is the last
                    // node flagged Selected, or else the last assembly added.
                    if (nodeToSelect != null)
                        tvModel.SelectedNode = nodeToSelect;
                    else
                        tvModel.SelectedNode = assemblyNode;

                }
                // Sorts the whole tree; Sort restores the selection by element id.
                Sort();
            }
            finally
            {
                // Runs even when the model is null or population stops early. This keeps the
                // update count balanced and brings the error list (a null model clears it), node
                // images and command states up to date.
                errorListControl1.Populate(this, model);
                RefreshNodes();
                EndUpdate();
                UpdateCommands();
            }
        }

        /// <summary>
        /// Depth-first: an element is registered in nodesById before its children are populated, so
        /// each child finds its parent node by id. A top-level element gets no parent node and is
        /// returned for the caller to attach.
        /// </summary>
        TreeNode PopulateElement(ModelElement element)
        {
            TreeNode parentNode = null;
            if (element.Parent != null)
            {
                nodesById.TryGetValue(element.Parent.Id, out parentNode);
            }
            TreeNode elementNode = CreateElementNode(element);
            // Applies the element's stored Expanded state, which AfterExpand and AfterCollapse
            // keep up to date.
            if (element.Expanded)
            {
                elementNode.Expand();
            }
            else
            {
                elementNode.Collapse();
            }
            if (element.Selected)
            {
                nodeToSelect = elementNode;

            }
            if (parentNode != null)
            {
                parentNode.Nodes.Add(elementNode);

            }
            // Add throws ArgumentException if an id was already registered, so each element id
            // must be unique within a pass.
            nodesById.Add(element.Id, elementNode);
            foreach (ModelElement childElement in element.Elements)
            {
                PopulateElement(childElement);
            }
            return elementNode;
        }

        /// <summary>
        /// Covers element nodes only. The root keeps its text and colour, and the References
        /// folders are rebuilt through their assembly nodes.
        /// </summary>
        void RefreshNodes()
        {
            BeginUpdate();
            try
            {
                foreach (TreeNode node in nodesById.Values)
                {
                    RefreshNode(node);
                }
            }
            finally { EndUpdate(); }
        }

        void ResolveMissingType(IReflectedType type)
        {
            bool needReload = false;
            AssemblyElement assemblyElement = null;
            string path = null;
            foreach (AssemblyElement asm in model.Assemblies)
            {
                // Suffix match on the assembly-qualified name. For example, a name ending in
                // "MyAsm" matches an assembly named "MyAsm". The first match asks the user;
                // answering No returns without searching further.
                if (type.AssemblyQualifiedName.EndsWith(asm.AssemblyName))
                {
                    string requestText = "The type '{0}' has not been added to the persistence model. Do you want to add it now?";
                    if (Dialogs.RequestConfirmation(string.Format(requestText, type.FullDisplayName)) == DialogResult.Yes)
                    {
                        assemblyElement = asm;
                        break;
                    }
                    return;
                }
            }
            // No model assembly matched, so the user may locate the declaring assembly file. A new
            // assembly requires a reload.
            if (assemblyElement == null)
            {
                TypeLocatorForm typeLocatorForm = new TypeLocatorForm();
                typeLocatorForm.SetReflectedType(model, type);
                if (typeLocatorForm.ShowDialog() == DialogResult.OK)
                {
                    path = typeLocatorForm.AssemblyPath;
                    needReload = true;
                }
            }

            // The additions share one undo scope, and an assembly is created from the chosen path
            // first if needed.
            if (assemblyElement != null || path != null)
            {
                model.UndoEngine.BeginUndoScope("Add type");
                IDE.MainForm.BeginWait("Adding type...");
                ignoreChangedHandler = true;
                if (path != null && assemblyElement == null)
                {
                    assemblyElement = model.AddNewAssembly(path);
                }
                TypeElement typeElement = assemblyElement.AddType(type);
                ignoreChangedHandler = false;
                IDE.MainForm.EndWait();
                model.UndoEngine.EndUndoScope();
                // A new assembly is handled by a full reload. Otherwise the tree is rebuilt and
                // the new type selected.
                if (needReload)
                {
                    DoReloadAssembliesAction();
                }
                else
                {
                    Populate();
                    Select(typeElement);
                }
            }
        }

        void SelectAssemblyFileHandler()
        {
            // Replaces the selected assembly's path with the file the user picks. Cancelling
            // leaves it unchanged.
            string path = Dialogs.OpenComponentFileDialog(model, "Add Assembly");
            if (!string.IsNullOrEmpty(path))
            {
                (this.SelectedElement as AssemblyElement).Path = path;
            }
        
        }

        /// <summary>
        /// Both indexes are set so that the icon does not change when the node is selected.
        /// </summary>
        void SetNodeImage(TreeNode node, ImageIndex imageIndex)
        {
            node.ImageIndex = (int)imageIndex;
            node.SelectedImageIndex = (int)imageIndex;
        }

        void UpdateCommands()
        {
            // The Tasks and View Options panel is live only while a model is set. The context
            // menu's commands have nothing to enable before that, so the constructor's call
            // returns here.
            panelEx1.Enabled = model != null;
            if (model == null)
                return;
            bool isSelected = this.SelectedElement != null;
            // Disabled while a label is being edited, so the Delete shortcut does not fire during
            // editing.
            tsmiDelete.Enabled = this.SelectedElement != null && !tvModel.SelectedNode.IsEditing;
            // Available hides items instead of greying them out. Dialogs.HideDummySeparators runs
            // each time the menu opens.
            tsmiAssemblyLocation.Available = this.SelectedElement is AssemblyElement;
            tsmiRename.Enabled = isSelected && CanRename(this.SelectedElement);
            tsmiPromoteToField.Available = this.SelectedElement is PropertyElement;
            tsmiPromoteToProperty.Available = this.SelectedElement is FieldElement;
            tsmiShowErrorHelp.Available = this.SelectedElement != null && this.SelectedElement.Errors.Count > 0;
            if (this.SelectedElement is ClassElement)
            {
                tsmiGoto.Text = "&Go To Base Type";
            }
            else if (this.SelectedElement is FieldElement)
            {
                tsmiGoto.Text = "&Go To Field Type";
            }
            else if (this.SelectedElement is PropertyElement)
            {
                tsmiGoto.Text = "&Go To Property Type";
            }
            else
            {
                // A null text means that no go-to target applies, which hides the item. The
                // ampersand makes G the menu mnemonic.
                tsmiGoto.Text = null;
            }
            tsmiGoto.Available = tsmiGoto.Text != null;
        }

        /// <summary>
        /// Sets the text, search colour and icon of one node, and rebuilds an assembly's References
        /// folder. Nodes without a ModelElement get only the colour.
        /// </summary>
        private void RefreshNode(TreeNode node)
        {
            ModelElement element = node.Tag as ModelElement;
            if (element != null)
            {
                node.Text = element.DisplayName;
            }

            PaintSearchHit(node);
            
            if(element == null)
                return;

            // A fatal error on the element or on any ancestor marks it as failed. For example, a
            // fatal error on an assembly gives its classes the UnavailableClass image. Assembly
            // and namespace images ignore this flag.
            bool hasErrors = false;
            ModelElement loopElement;
            for (loopElement = element; loopElement != null; loopElement = loopElement.Parent)
            {
                if (loopElement.Errors.HasFatalErrors)
                {
                    hasErrors = true;
                    break;
                }
            }
            if (element is AssemblyElement)
            {
                AssemblyElement assemblyElement = element as AssemblyElement;
                if (assemblyElement.ReflectedAssembly == null)
                {
                    SetNodeImage(node, ImageIndex.UnavailableAssembly);
                }
                else
                {
                    SetNodeImage(node, assemblyElement.ReflectedAssembly.IsSystemAssembly ? ImageIndex.SystemAssembly : ImageIndex.Assembly);
                }
                // The References folder is shown only while the assembly file exists on disk.
                if (File.Exists(assemblyElement.Path))
                {
                    // The References folder is the first child, as created by CreateElementNode,
                    // or put back here after a refresh removed it while the file was missing. Its
                    // children are rebuilt from scratch on every refresh.
                    if (node.Nodes.Count == 0 || node.Nodes[0].ImageIndex != (int)ImageIndex.References)
                        node.Nodes.Insert(0, CreateNode("References", (int)ImageIndex.References, null));
                    // The children are rebuilt on each refresh, so a search hit among them is
                    // replaced by a new node.
                    node.Nodes[0].Nodes.Clear();
                    if (assemblyElement.ReflectedAssembly != null)
                    {
                        foreach (AssemblyReference ar in assemblyElement.ReflectedAssembly.References)
                        {
                            // System.Configuration is never listed among the references.
                            if (ar.AssemblyName.Name != "System.Configuration")
                            {
                                // Reference nodes carry the AssemblyReference as Tag and its full
                                // name as tooltip. An unresolved reference gets the unavailable
                                // icon.
                                TreeNode arNode = CreateNode(ar.AssemblyName.Name, (int)ImageIndex.ReferencedAssembly, ar);
                                arNode.ToolTipText = ar.AssemblyName.ToString();
                                if (!ar.Resolved)
                                {
                                    SetNodeImage(arNode, ImageIndex.UnavailableReferenceAssembly);
                                }
                                node.Nodes[0].Nodes.Add(arNode);
                            }
                        }
                    }
                }
                else
                {
                    // With the file missing, the folder is removed, and the check above puts it
                    // back once the file exists again.
                    if (node.Nodes.Count > 0 && node.Nodes[0].ImageIndex == (int)ImageIndex.References)
                        node.Nodes[0].Remove();
                }
            }
            else if (element is NamespaceElement)
            {
                SetNodeImage(node, ImageIndex.Namespace);
            }
            else if (element is ClassElement)
            {
                ClassElement classElement = element as ClassElement;
                if (hasErrors || classElement.ReflectedType == null)
                {
                    SetNodeImage(node, ImageIndex.UnavailableClass);
                }
                else if (classElement.ReflectedType.IsPublic)
                {
                    SetNodeImage(node, ImageIndex.PublicClass);
                }
                else
                {
                    SetNodeImage(node, ImageIndex.InternalClass);
                }
            }
            else if (element is StructElement)
            {
                StructElement structElement = element as StructElement;
                if (hasErrors || structElement.ReflectedType == null)
                {
                    SetNodeImage(node, ImageIndex.UnavailableStruct);
                }
                else if (structElement.ReflectedType.IsPublic)
                {
                    SetNodeImage(node, ImageIndex.PublicStruct);
                }
                else
                {
                    SetNodeImage(node, ImageIndex.InternalStruct);
                }
            }
            else if (element is FieldElement)
            {
                FieldElement fieldElement = element as FieldElement;
                if (hasErrors || fieldElement.ReflectedField == null)
                {
                    SetNodeImage(node, ImageIndex.UnavailableField);
                }
                else
                {
                    // A member that was reflected takes its text from the reflected member's
                    // DisplayName.
                    node.Text = fieldElement.ReflectedField.DisplayName;

                    // ProtectedInternal shares the protected icon. Any modifier other than public,
                    // private and the protected ones uses the internal icon.
                    if (fieldElement.ReflectedField.AccessModifier == MemberAccessModifier.Public)
                    {
                        SetNodeImage(node, ImageIndex.PublicField);
                    }
                    else if (fieldElement.ReflectedField.AccessModifier == MemberAccessModifier.Private)
                    {
                        SetNodeImage(node, ImageIndex.PrivateField);
                    }
                    else if (fieldElement.ReflectedField.AccessModifier == MemberAccessModifier.Protected ||
                        fieldElement.ReflectedField.AccessModifier == MemberAccessModifier.ProtectedInternal)
                    {
                        SetNodeImage(node, ImageIndex.ProtectedField);
                    }
                    else
                    {
                        SetNodeImage(node, ImageIndex.InternalField);
                    }
                }
            }
            else if (element is PropertyElement)
            {
                PropertyElement propertyElement = element as PropertyElement;
                if (hasErrors || propertyElement.ReflectedProperty == null)
                {
                    SetNodeImage(node, ImageIndex.UnavailableProperty);
                }
                else
                {
                    // Same text and icon rules as for fields, using the reflected property.
                    node.Text = propertyElement.ReflectedProperty.DisplayName;

                    if (propertyElement.ReflectedProperty.AccessModifier == MemberAccessModifier.Public)
                    {
                        SetNodeImage(node, ImageIndex.PublicProperty);
                    }
                    else if (propertyElement.ReflectedProperty.AccessModifier == MemberAccessModifier.Private)
                    {
                        SetNodeImage(node, ImageIndex.PrivateProperty);
                    }
                    else if (propertyElement.ReflectedProperty.AccessModifier == MemberAccessModifier.Protected ||
                        propertyElement.ReflectedProperty.AccessModifier == MemberAccessModifier.ProtectedInternal)
                    {
                        SetNodeImage(node, ImageIndex.ProtectedProperty);
                    }
                    else
                    {
                        SetNodeImage(node, ImageIndex.InternalProperty);
                    }
                }
            }
            else
            {
                // Element kinds not handled above get the broken image.
                SetNodeImage(node, ImageIndex.BrokenImage);
            }
            // An element with errors expands its parent, so that it is visible in the tree.
            if (node.Parent != null)
            {
                if (element.Errors.Count > 0)
                {
                    node.Parent.Expand();
                }
            }
        }

        void PaintSearchHit(TreeNode node)
        {
            if (searchedHashSet.Contains(node))
            {
                // Search hits use the HotTrack system colour. Every other node is reset to the
                // tree's own colour, which also clears an old hit.
                node.ForeColor = System.Drawing.SystemColors.HotTrack;
            }
            else
            {
                node.ForeColor = tvModel.ForeColor;
            }
        }

        /// <summary>
        /// Raised from AfterSelect whenever a node is selected, including nodes that have no
        /// element.
        /// </summary>
        internal event EventHandler SelectedElementChanged;

        /// <summary>
        /// Refreshes the error list, the icons and texts, and the commands, without rebuilding the
        /// tree's structure.
        /// </summary>
        void OnModelChanged()
        {
            errorListControl1.Populate(this, model);
            RefreshNodes();
            UpdateCommands();
        }

        internal int SearchNodes(string value)
        {
            searchedList.Clear();
            searchedHashSet.Clear();
            // Case-insensitive substring match. For example, "  cust " becomes "CUST" and matches
            // "Customer".
            value = value.ToUpper().Trim();
            try
            {
                if (string.IsNullOrEmpty(value))
                {
                    return 0;
                }
                foreach (TreeNode node in tvModel.GetAllNodes())
                {
                    if (node.Text.ToUpper().Contains(value))
                    {
                        searchedList.Add(node);
                        searchedHashSet.Add(node);
                    }
                }
                if (searchedList.Count > 0)
                {
                    // The first hit is selected. The return value is the hit count, 0 for a blank
                    // search.
                    tvModel.SelectedNode = searchedList[0];
                }
                return searchedList.Count;
            }
            finally
            {
                // Runs on every path, including the blank one, so highlights from the previous
                // search are repainted away. Only the colours are repainted: RefreshNodes would
                // rebuild the References folders and detach the hits found there.
                foreach (TreeNode node in tvModel.GetAllNodes())
                    PaintSearchHit(node);
            }
        }

        /// <summary>
        /// Selects a model element from here, which just passes it to the
        /// TreeView to be selected. If something goes south, Select returns
        /// false to indicate a problem
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal bool Select(int id)
        {
            // Selects the node, scrolls it into view and focuses the tree. Returns false when no
            // node exists for the id.
            TreeNode node = FindNode(id);
            if (node != null)
            {
                tvModel.SelectedNode = node;
                tvModel.SelectedNode.EnsureVisible();
                tvModel.Focus();

            }
            return node != null;
        }

        internal bool Select(ModelElement element)
        {
            // A null element throws before any lookup.
            if (element == null)
                throw new ArgumentNullException("element");
            return Select(element.Id);
        }

        /// <summary>
        /// Exact match on FullPath, the format SelectedPath returns. The first match wins, and the
        /// node is not scrolled into view.
        /// </summary>
        internal bool Select(string path)
        {
            foreach (TreeNode node in tvModel.GetAllNodes())
            {
                if (node.FullPath == path)
                {
                    tvModel.SelectedNode = node;
                    return true;
                }
            }
            return false;
        }

        internal ModelElement SelectedElement
        {
            get
            {
                // Null when nothing is selected, or when the selected node's Tag is not a
                // ModelElement, such as a References folder.
                return tvModel.SelectedNode != null ?
                    tvModel.SelectedNode.Tag as ModelElement : null;
            }
        }

        internal string SelectedPath
        {
            get
            {
                // Null with no selection, otherwise the selected node's FullPath, which
                // Select(string) accepts.
                if (tvModel.SelectedNode == null)
                    return null;
                return tvModel.SelectedNode.FullPath;
            }
        }

        internal bool SelectSearchedItem(int index)
        {
            // index must lie within the hits of the last SearchNodes call. A rebuild of the tree
            // since then (Populate, or an assembly's References folder) leaves detached hits: false
            // is returned and nothing is selected, so the caller searches again.
            if (searchedList.Exists(node => node.TreeView != tvModel))
                return false;
            // The index must also lie within the current hits, or the list indexer throws
            // ArgumentOutOfRangeException.
            tvModel.SelectedNode = searchedList[index];
            tvModel.SelectedNode.EnsureVisible();
            return true;
        }

        internal void Sort()
        {
            // An empty tree has nothing to sort or select.
            if (tvModel.Nodes.Count == 0)
            {
                return;
            }
            BeginUpdate();
            try
            {
                // The selection is remembered by element id and restored from nodesById after
                // sorting. -1 stands for no element selected and falls back to the root.
                int elementId = this.SelectedElement == null ? -1 : this.SelectedElement.Id;
                tvModel.TreeViewNodeSorter = new ModelViewNodeSorter();
                tvModel.Sort();
                if (elementId == -1)
                {
                    tvModel.SelectedNode = tvModel.Nodes[0];
                }
                else
                {
                    tvModel.SelectedNode = FindNode(elementId);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        #region Control Event Handlers
        private void tvModelView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // DragOver moves the selection to whatever node is under the cursor. While a drag is
            // in progress, the Selected flags, tooltip and SelectedElementChanged must not follow
            // those transient selections. Mono selects a clicked node after MouseDown has set
            // dragElement, so a selection made by the mouse itself still counts.
            if (dragElement != null && e.Action != TreeViewAction.ByMouse)
                return;
            // Can be true while SelectedElement is null, such as on a References folder, and
            // SelectedElementChanged is still raised then.
            bool hasNonEmptySelection = tvModel.SelectedNode != null;
            OnSelect();
            if (this.SelectedElement != null)
            {
                // Persists the selection in the model, so that Populate's nodeToSelect can restore
                // it. BeforeSelect clears the previous element's flag.
                this.SelectedElement.Selected = true;
            }
            if (hasNonEmptySelection)
            {
                var handler = SelectedElementChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            DoDeleteAction();
        }

        private void tvModelView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // Persists the collapsed state, which PopulateElement reapplies on the next rebuild.
            ModelElement element = e.Node.Tag as ModelElement;
            if (element != null)
            {
                element.Expanded = false;
            }
        }

        private void tvModelView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Persists the expanded state for PopulateElement.
            ModelElement element = e.Node.Tag as ModelElement;
            if (element != null)
            {
                element.Expanded = true;
            }
        }

        private void tvModelView_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends any pending drag, so a plain click does not start one later.
            dragBox = Rectangle.Empty;
            dragElement = null;
        }

        private void tvModelView_MouseDown(object sender, MouseEventArgs e)
        {
            lastX = e.X;
            lastY = e.Y;
            // A press outside any node leaves the drag state as it was.
            TreeNode node = tvModel.GetNodeAt(lastX, lastY);
            if (node == null)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                ModelElement element = node.Tag as ModelElement;
                if (element != null)
                {
                    dragElement = element;
                    Size dragSize = SystemInformation.DragSize;
                    // Centred on the press. For example, a 4 by 4 drag size at (100, 50) gives the
                    // box (98, 48, 4, 4).
                    dragBox = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);

                }
                else
                {
                    // A left press on a node with no element, such as a References folder, cancels
                    // any pending drag.
                    dragBox = Rectangle.Empty;
                    dragElement = null;

                }
            }

        }

        private void tvModelView_DragOver(object sender, DragEventArgs e)
        {
            ModelElement elementToDrag = e.Data.GetData(typeof(ModelElement)) as ModelElement;
            ModelElement parentElement;
            // Drag coordinates are in screen space and are converted to tree client coordinates
            // for the hit test.
            TreeNode targetNode = tvModel.GetNodeAt(tvModel.PointToClient(new Point(e.X, e.Y)));
            if (targetNode != null)
            {
                parentElement = targetNode.Tag as ModelElement;
            }
            else
            {
                parentElement = null;
            }
            // The node under the cursor becomes the selection, both as feedback and as the drop
            // target that DragDrop reads.
            tvModel.SelectedNode = targetNode;
            // Move is allowed only onto an element that is not already the parent and whose
            // CanParent accepts the dragged element. Everything else shows No.
            if ((parentElement == null) ||
                (elementToDrag == null) ||
                (parentElement == elementToDrag.Parent) ||
                !parentElement.CanParent(elementToDrag))
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void tvModelView_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) &&
                (!dragBox.IsEmpty &&
                 !dragBox.Contains(e.X, e.Y)))
            {
                // DoDragDrop blocks until the drop ends. Link is also offered, but DragOver only
                // ever grants Move or None.
                tvModel.DoDragDrop(GetDataObject(dragElement), DragDropEffects.Move | DragDropEffects.Link);
            }
        }

        private void tvModelView_DragDrop(object sender, DragEventArgs e)
        {
            ModelElement elementToDrag = e.Data.GetData(typeof(ModelElement)) as ModelElement;
            TreeNode elementToMoveNode = nodesById[elementToDrag.Id];
            if ((elementToDrag != null) && (tvModel.SelectedNode != null))
            {
                // The target is the node that DragOver last selected.
                ModelElement parentElement = tvModel.SelectedNode.Tag as ModelElement;
                TreeNode newParentNode = tvModel.SelectedNode;
                if (parentElement != null && e.Effect == DragDropEffects.Move)
                {
                    string undoText = string.Format("Change {0} Parent '{1}' to '{2}'",
                        elementToDrag.Kind, elementToDrag.Parent.DisplayName, parentElement.DisplayName);
                    ignoreChangedHandler = true;
                    BeginUpdate();
                    // Moving the element from its old parent to the new one in the model forms one
                    // undo step, named after the old and new parent.
                    model.UndoEngine.BeginUndoScope(undoText);
                    elementToDrag.Parent.Elements.Remove(elementToDrag);
                    parentElement.Elements.Add(elementToDrag);
                    // The existing node is moved, so its subtree and its nodesById entries remain
                    // valid without a rebuild.
                    elementToMoveNode.Remove();
                    newParentNode.Nodes.Add(elementToMoveNode);
                    model.UndoEngine.EndUndoScope();
                    // Cleared before reselecting, so AfterSelect handles the reselection normally.
                    dragElement = null;
                    tvModel.SelectedNode = FindNode(elementToDrag);
                    OnModelChanged();
                    EndUpdate();
                    ignoreChangedHandler = false;
                }
            }
        }

        private void tsmiRename_Click(object sender, EventArgs e)
        {
            DoRenameAction();
        }

        private void tscomboLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With a model set, reloads it and refreshes the tooltip and command states.
            if (model != null)
            {
                model.Reload();
                OnSelect();
            }
        }

        private void tvModelView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Clears the outgoing element's Selected flag, so the flag moves with the selection.
            if (this.SelectedElement != null)
            {
                this.SelectedElement.Selected = false;
            }
        }

        private void tsmiShowErrorHelp_Click(object sender, EventArgs e)
        {
            ErrorHelpForm errorHelpForm = new ErrorHelpForm();
            // The item is available only when the selected element has errors, and the help shows
            // the first one.
            errorHelpForm.Error = this.SelectedElement.Errors[0];
            errorHelpForm.ShowDialog();
        }

        private void tvModelView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            ModelElement element = e.Node.Tag as ModelElement;
            // Nodes with no state flags and no errors are drawn by the tree itself, except
            // assemblies. Assemblies, erroneous elements and selected or focused nodes are painted
            // here.
            if (e.State == TreeNodeStates.Default)
            {
                if (element == null || element.Errors.Count == 0 && !(element is AssemblyElement))
                {
                    e.DrawDefault = true;
                    return;
                }
            }
            if (e.Node.IsEditing)
            {
                // Only the background is painted under a node being edited, leaving the edit box
                // to show the text.
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Node.Bounds);
                return;
            }
            Color color = tvModel.ForeColor;
            if ((e.State & TreeNodeStates.Focused) != 0)
            {
                // The text is drawn in the background colour, on a highlight painted here (Mono
                // does not paint one under owner-drawn text).
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                color = tvModel.BackColor;
            }
            TextRenderer.DrawText(e.Graphics, e.Node.Text, tvModel.Font, e.Bounds.Location, color);
            if (element != null && element.Errors.Count > 0)
            {
                ModelElementError error = element.Errors[0];
                // The error line runs across the text bounds, 3 pixels above their bottom edge.
                int errorsLeft = e.Bounds.Left;
                int errorsTop = e.Bounds.Bottom - 3;
                int errorsWidth = e.Bounds.Width;
                ErrorLevel errorLevel;
                // The most severe level present is chosen. For example, 0 fatal and 2 errors gives
                // Error, and only warnings give Warning.
                if (element.Errors.FatalErrorCount > 0)
                {
                    errorLevel = ErrorLevel.FatalError;
                }
                else if (element.Errors.ErrorCount > 0)
                {
                    errorLevel = ErrorLevel.Error;
                }
                else
                {
                    errorLevel = ErrorLevel.Warning;
                }
                PaintHelper.DrawErrorLine(e.Graphics, errorsLeft, errorsTop, errorsWidth, errorLevel);
            }
        }

        private void comboLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (model == null)
                return;
            // Any text other than "C#" selects Visual Basic.
            if (comboLanguage.Text == LanguageCSharp)
            {
                model.Language = Language.CSharp;
            }
            else
            {
                model.Language = Language.VisualBasic;
            }
            if (model != null)
            {
                // Reloads the model under the new language, then redraws the texts and icons and
                // the tooltip, without a full Populate.
                model.Reload();
                RefreshNodes();
                OnSelect();
            }
        }

        private void tsmiPromoteToField_Click(object sender, EventArgs e)
        {
            DoPromoteToFieldAction();
        }

        private void tsmiPromoteToProperty_Click(object sender, EventArgs e)
        {
            DoPromoteToPropertyAction();
        }

        private void llAddAnAssembly_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DoAddAnAssemblyAction();
        }

        private void cmsModelView_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Each time the menu opens, its items are passed to Dialogs.HideDummySeparators, after
            // UpdateCommands has set which items are available.
            Dialogs.HideDummySeparators(cmsModelView.Items);
        }

        private void llAddTypesAndMembers_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DoAddTypesAndMembersAction();
        }

        private void tsmiAssemblyLocation_Click(object sender, EventArgs e)
        {
            DoAssemblyLocationAction();
        }

        private void tsmiGoto_Click(object sender, EventArgs e)
        {
            // Dispatches on the selected element's kind. Other kinds have the item hidden, so
            // nothing runs for them.
            if (this.SelectedElement is ClassElement)
            {
                DoGotoBaseTypeAction();
            }
            else if (this.SelectedElement is FieldElement)
            {
                DoGotoFieldTypeAction();

            }
            else if (this.SelectedElement is PropertyElement)
            {
                DoGotoPropertyTypeAction();

            }
        }

        /// <summary>
        /// Shared by the three radio buttons, which are told apart by sender. Any sender other than
        /// the first two means FullSignature. The panel is disabled without a model, so model is
        /// set when this runs.
        /// </summary>
        private void rbViewDisplayName_Click(object sender, EventArgs e)
        {
            if (sender == rbViewDisplayName)
            {
                model.MemberDisplayFormat = MemberDisplayFormat.Name;
            }
            else if (sender == rbViewDisplayNameAndType)
            {
                model.MemberDisplayFormat = MemberDisplayFormat.NameAndType;
            }
            else
            {
                model.MemberDisplayFormat = MemberDisplayFormat.FullSignature;
            }
            // Display names depend on the format, so assemblies are reloaded and the tree is
            // rebuilt.
            DoReloadAssembliesAction();
        }

        private void tsmiAddTypesAndMembers_Click(object sender, EventArgs e)
        {
            DoAddTypesAndMembersAction();
        }

        private void llManagePlatforms_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }
        #endregion

        private void llReloadAssemblies_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Rereads every assembly and rebuilds the tree.
            DoReloadAssembliesAction();
        }
    }
}
