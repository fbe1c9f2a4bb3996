using System;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;
using PersistenceModelEditor.Presentation;

namespace PersistenceModelEditor.Controls
{
    /// <summary>
    /// Lists the errors of the model below the model view, one row per error.
    /// </summary>
    public partial class ErrorListControl : UserControl
    {
        ModelViewControl view;

        public ErrorListControl()
        {
            InitializeComponent();
            UpdateCommands();
        }

        /// <summary>
        /// Refills the list from the model's errors. A null model clears it.
        /// </summary>
        internal void Populate(ModelViewControl view, Model model)
        {
            this.view = view;
            lvErrors.BeginUpdate();
            try
            {
                lvErrors.Items.Clear();
                if (model == null)
                    return;
                // Each enumeration of Errors validates the model again, so it is enumerated once.
                foreach (ModelElementError error in model.Errors)
                {
                    ModelElement element = model.FindElement(error.ElementId);
                    ListViewItem item = new ListViewItem(error.ErrorLevel.ToString(), error.ErrorLevel == ErrorLevel.Warning ? 1 : 0);
                    item.SubItems.Add(error.ErrorNumber.ToString());
                    item.SubItems.Add(error.Message);
                    item.SubItems.Add(element != null ? element.DisplayName : string.Empty);
                    item.Tag = error;
                    lvErrors.Items.Add(item);
                }
            }
            finally
            {
                lvErrors.EndUpdate();
                UpdateCommands();
            }
        }

        /// <summary>
        /// Errors are made anew on each validation, so a row matches by element id and error
        /// number. Setting it only moves the list's selection and does not call the view.
        /// </summary>
        internal ModelElementError SelectedError
        {
            get
            {
                return lvErrors.SelectedItems.Count > 0 ? lvErrors.SelectedItems[0].Tag as ModelElementError : null;
            }
            set
            {
                foreach (ListViewItem item in lvErrors.Items)
                {
                    ModelElementError error = (ModelElementError)item.Tag;
                    item.Selected = value != null && error.ElementId == value.ElementId && error.ErrorNumber == value.ErrorNumber;
                    if (item.Selected)
                        item.EnsureVisible();
                }
                UpdateCommands();
            }
        }

        void UpdateCommands()
        {
            tsmiSelectOnModelView.Enabled = SelectedError != null && view != null;
            tsmiShowErrorHelp.Enabled = SelectedError != null;
        }

        void SelectOnModelView()
        {
            ModelElementError error = SelectedError;
            if (error != null && view != null)
                view.Select(error.ElementId);
        }

        private void lvErrors_DoubleClick(object sender, EventArgs e)
        {
            SelectOnModelView();
        }

        private void lvErrors_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateCommands();
        }

        private void tsmiSelectOnModelView_Click(object sender, EventArgs e)
        {
            SelectOnModelView();
        }

        private void tsmiShowErrorHelp_Click(object sender, EventArgs e)
        {
            ErrorHelpForm errorHelpForm = new ErrorHelpForm();
            errorHelpForm.Error = SelectedError;
            errorHelpForm.ShowDialog();
        }
    }
}
