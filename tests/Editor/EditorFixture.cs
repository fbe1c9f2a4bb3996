/*
 * Builds model files on disk through Samples: one holds no assembly, and the other holds
 * SampleLibrary types and members with their ids. ShowEditor shows a formIDE and can open a model
 * file. Field<T>, Tree and NodeTexts read private state by reflection so tests can inspect the
 * model view's tree.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;
using PersistenceModelEditor;
using PersistenceModelEditor.Controls;
using Tests.Modeling;
using Xunit;

namespace Tests.Editor
{
    internal static class EditorFixture
    {
        /// <summary>
        /// A saved model beside a copy of SampleLibrary.dll, not yet holding it.
        /// </summary>
        internal static string NewModelFile()
        {
            // Save writes the model to model.FileName, which is the path this method returns.
            Model model = Samples.NewModel();
            model.Save();
            return model.FileName;
        }

        /// <summary>
        /// Writes a model of SampleLibrary with Customer (fields Name and Age, property Active,
        /// and optionally a field the type does not declare) and PremiumCustomer. Returns the
        /// element ids by name.
        /// </summary>
        internal static Dictionary<string, int> NewSampleModel(out string file, bool missingField = false)
        {
            Model model = Samples.NewModel();
            AssemblyElement assembly = Samples.AddLibrary(model);
            TypeElement customer = Samples.AddType(assembly, "Customer");
            Samples.AddType(assembly, "PremiumCustomer");
            // The map starts with Customer's id, and each member's id is added under its name. The
            // keys are Customer, Name, Age and Active, plus Missing when missingField is set.
            // PremiumCustomer's id is not recorded.
            var ids = new Dictionary<string, int> { { "Customer", customer.Id } };
            foreach (string name in new[] { "Name", "Age" })
                ids[name] = model.AddNewField(customer, name).Id;
            ids["Active"] = model.AddNewProperty(customer, "Active").Id;
            if (missingField)
                ids["Missing"] = model.AddNewField(customer, "Missing").Id;
            model.Save();
            file = model.FileName;
            return ids;
        }

        internal static formIDE ShowEditor(string modelFile = null)
        {
            var form = new formIDE();
            // The form is shown before any model is opened in it.
            form.Show();
            if (modelFile != null)
                form.OpenModel(modelFile);
            return form;
        }

        internal static T Field<T>(object owner, string name)
        {
            // GetField with these flags searches only the runtime type's own instance fields. A
            // misspelled name makes GetField return null, so GetValue throws
            // NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        internal static TreeView Tree(formIDE form)
        {
            // tvModel is a non-public field of the modelViewControl1 control.
            return Field<TreeView>(form.modelViewControl1, "tvModel");
        }

        internal static List<string> NodeTexts(formIDE form)
        {
            var texts = new List<string>();
            // The texts come in the order that GetAllNodes yields the nodes.
            foreach (TreeNode node in Tree(form).GetAllNodes())
                texts.Add(node.Text);
            return texts;
        }
    }
}
