using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
namespace FENLEVIA.Karvonite.Modeling {
    /// <summary>
    /// Defines a basic element type.
    /// All model element types must derive from this class.
    /// </summary>
    public abstract class ModelElement {
        private ModelElementCollection elements;
        private readonly int id;
        private string kind;
        private Model model;
        private ModelElement parent;

        /// <summary>
        /// Checks if this element can parent elements of the specified type.
        /// </summary>
        public abstract bool CanParent(Type type);

        private readonly ModelElementErrorCollection errors = new ModelElementErrorCollection();
        private string name = string.Empty;

        /// <summary>
        /// An id of 0 means "allocate a new one", so 0 can never be kept as a real id. The model is
        /// assigned first because adding to the parent fires AddedHandler, which calls
        /// Model.OnChanged.
        /// </summary>
        private ModelElement(Model model, ModelElement parent, int id, string name) {
            AssignModel(model);

            this.id = (id == 0 ? model.GetNewId() : id);
            this.name = name;

            if(parent != null) {
                parent.Elements.Add(this);
            }

            model.AddElement(this);
        }

        protected ModelElement(Model model): this(model, null, 0, null) {
        }   

        protected ModelElement(ModelElement parent): this(parent.Model, parent, 0, null) {
        }   
        
        protected ModelElement(ModelElement parent, int id, string name) : this(parent.Model, parent, id, name) {
        }
        
        /// <summary>
        /// Loads an element from its XML node, keeping the stored id instead of asking the model
        /// for a new one. Id, Name and Expanded must be present or this throws; Selected is
        /// optional and defaults to false.
        /// </summary>
        internal ModelElement(Model model, ModelElement parent, XmlNode node) {
            AssignModel(model);

            this.id = XmlConvert.ToInt32(node.Attributes["Id"].Value);
            this.name = node.Attributes["Name"].Value;
            this.Expanded = XmlConvert.ToBoolean(node.Attributes["Expanded"].Value);

            XmlNode selection = node.Attributes["Selected"];
            if(selection != null) {
                this.Selected = XmlConvert.ToBoolean(selection.Value);
            }

            if(parent != null) {
                parent.Elements.Add(this);
            }

            // OnRead runs after the element is attached to its parent, so child elements created
            // while reading already have a full path up to the namespace and assembly.
            OnRead(node);
            model.AddElement(this);
        }

        /// <summary>
        /// Every add or remove through Elements keeps the child's parent link in step with the
        /// collection and marks the model as changed.
        /// </summary>
        private void AddedHandler(ModelElement element) {
            element.parent = this;
            this.Model.OnChanged();
        }

        /// <summary>
        /// Creating the child collection here means every constructor path gets one that is wired
        /// to this element's handlers.
        /// </summary>
        private void AssignModel(Model model) {
            if(model == null) {
                throw new ArgumentNullException("model");
            }

            this.model = model;
            this.elements = new ModelElementCollection(
                new Action<ModelElement>(this.AddedHandler), new Action<ModelElement>(this.RemovedHandler)
            );
        }

        private void RemovedHandler(ModelElement element) {
            element.parent = null;
            this.Model.OnChanged();
        }

        /// <summary>
        /// Checks if this element can parent the specified element by checking if its type can be
        /// parented by this type (calls CanParent(Type)).
        /// </summary>
        /// <param name="element">Element to check if it can be parented.</param>
        /// <returns>True if it can be parented, false otherwise.</returns>
        public bool CanParent(ModelElement element) {
            return CanParent(element.GetType());
        }

        public virtual string DisplayName {
            get {
                return this.Name;
            }
        }

        public ModelElementCollection Elements {
            get {
                return this.elements;
            }
        }

        /// <summary>
        /// Equality and the hash code use only the id, so two instances loaded with the same id
        /// count as the same element.
        /// </summary>
        public override bool Equals(object obj) {
            ModelElement element = obj as ModelElement;

            return element != null && element.Id == this.id;
        }

        /// <summary>
        /// Gets the collection of errors that exist on this model element.
        /// </summary>
        public ModelElementErrorCollection Errors {
            get {
                return this.errors;
            }
        }

        /// <summary>
        /// Gets or sets whether or not this element has been expanded in the graphical designer.
        /// </summary>
        public bool Expanded { 
            get;
            set;
        }

        public override int GetHashCode() {
            return this.id;
        }

        /// <summary>
        /// Gets the id of this model element.
        /// </summary>
        public int Id {
            get {
                return this.id;
            }
        }

        /// <summary>
        /// Checks whether or not the specified name, trimmed as Name stores it, already exists as a
        /// child of this element's parent.
        /// </summary>
        public bool NameExists(string name) {
            if(this.Parent != null) {
                ModelElement element = this.Parent.Elements.Find(name.Trim());

                // Finding this very element under that name does not count as a clash, so keeping
                // the current name does not fail. The comparison is by reference, not by the
                // overridden Equals.
                if(element != null && element != this) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the type / kind of this model element.
        /// </summary>
        public string Kind {
            // Requires a DisplayNameAttribute on the concrete type; without one this throws a
            // NullReferenceException. The value is cached after the first read.
            get {
                if(this.kind == null) {
                    DisplayNameAttribute attribute = (DisplayNameAttribute)Attribute.GetCustomAttribute(
                        this.GetType(), typeof(DisplayNameAttribute)
                    );

                    this.kind = attribute.DisplayName;
                }

                return this.kind;
            }
        }
        /// <summary>
        /// Gets the model that this element is a part of.
        /// </summary>
        public Model Model {
            get {
                return this.model;
            }
        }

        /// <summary>
        /// Gets the name of this element.
        /// </summary>
        public virtual string Name {
            get {
                return this.name;
            }
            set {
                if(value == null) {
                    throw new ArgumentNullException("value");
                }

                // Setting the current name is a no-op, so no undo scope is opened and no change is
                // raised. The comparison uses NameKey rather than Name, so derived types can match
                // on a different key.
                if(value == this.NameKey) {
                    return;
                }

                // The duplicate check trims the value, the same as the stored name, so " Foo" is
                // refused when a sibling is named "Foo".
                if(this.NameExists(value)) {
                    throw new ArgumentException(string.Format("The name '{0}' is already in use.", value), "value");
                }

                if(this.CanRename == false) {
                    throw new InvalidOperationException("Rename operation not supported.");
                }
                string oldName = this.name;
                string newName = value.Trim();

                string message = string.Format(
                    "Rename {0} '{1}' to '{2}'", this.Kind, oldName, newName
                );

                // The undo scope wraps OnRename, so any renames that a derived class makes there
                // fall into the same undo step.
                this.Model.UndoEngine.BeginUndoScope(message);
                try {
                    this.name = this.OnRename(newName);
                }
                finally {
                    this.Model.UndoEngine.EndUndoScope();
                }

                model.OnChanged();
            }
        }

        /// <summary>
        /// Gets this element's parent in the model tree.
        /// </summary>
        public ModelElement Parent {
            get {
                return this.parent;
            }
        }

        /// <summary>
        /// Removes this element from its parent element and model.
        /// </summary>
        public void Remove() {
            this.Model.RemoveElement(this);
        }

        /// <summary>
        /// Gets or sets whether or not this element is selected in the model browser.
        /// </summary>
        public bool Selected {
            get;
            set;
        }

        internal virtual string NameKey {
            get {
                return this.Name;
            }
        }

        /// <summary>
        /// Validates this model element by clearing any existing errors it may contain and searching for
        /// new errors. The ValidateCore() method is then called which allows derived classes to perform
        /// any additional validation they must perform.
        /// Validation is skipped when a parent element has fatal errors.
        /// </summary>
        public void Validate() {
            errors.Clear();

            // This flag is true when no ancestor has fatal errors, that is, when validation should
            // go ahead.
            bool canValidate = true;

            for(ModelElement parent = this.Parent; parent != null; parent = parent.Parent) {
                if(parent.errors.HasFatalErrors) {
                    canValidate = false;
                    break;
                }
            }

            if(canValidate) {
                // Reflection data is refreshed before ValidateCore so the checks run against the
                // current assembly.
                this.UpdateReflectionDataCore();
                this.ValidateCore();
            }
        }

        protected void AddError(int errorNumber, string message) {
            this.AddError(errorNumber, message, ErrorLevel.Error);
        }

        protected void AddError(int errorNumber, string message, ErrorLevel errorLevel) {
            ModelElementError error = new ModelElementError(
                this, errorNumber, errorLevel, message
            );

            this.Errors.Add(error);
        }

        /// <summary>
        /// Call when a property changes customizing the undo scope name.
        /// </summary>
        /// <param name="propertyName">Name of property changed.</param>
        protected void BeginPropertyChange(string propertyName) {
            // Each call must be matched by EndPropertyChange, which closes the scope and raises
            // the model change.
            this.Model.UndoEngine.BeginUndoScope(
                string.Format("Set Property '{0}'", propertyName)
            );
        }

        /// <summary>
        /// Gets a value indicating whether or not this model element can be renamed.
        /// </summary>
        protected virtual bool CanRename {
            get {
                return true;
            }
        }

        /// <summary>
        /// Call after a property change has completed to generate undo / redo event(s).
        /// </summary>
        protected void EndPropertyChange() {
            this.Model.UndoEngine.EndUndoScope();
            model.OnChanged();
        }

        /// <summary>
        /// Called after the name of this model element is changed allowing it to rename
        /// other model elements based on the name change.
        /// This method is optional.
        /// </summary>
        /// <param name="name">The new name.</param>
        protected virtual string OnRename(string name) {
            return name;
        }

        /// <summary>
        /// Initializes the name without executing anything else.
        /// </summary>
        protected void InitializeName(string name) {
            // Sets the field directly, without the null, duplicate and undo handling that the Name
            // setter performs.
            this.name = name;
        }

        /// <summary>
        /// Called to read any additional data for this model element.
        /// </summary>
        protected virtual void OnRead(XmlNode node) {
        }

        /// <summary>
        /// Called to have this model element write its data to the output stream.
        /// </summary>
        protected virtual void OnWrite(XmlWriter writer) {
        }

        protected virtual void UpdateReflectionDataCore() {
        }

        internal void UpdateReflectionData() {
            this.UpdateReflectionDataCore();
        }

        /// <summary>
        /// Called to perform any additional validation.
        /// </summary>
        protected virtual void ValidateCore() {
        }

        // Load and Write helper methods. First a global one that writes the common attributes for all model elements.
        // Then one that allows the derived types to write their own data. Note that a parent is required on the load
        // as the node collection doesn't specify what type of type collection to use and because the model element
        // should be in a valid state as soon as it is instantiated.
        internal void Write(XmlWriter writer) {
            // The XML element name is Kind with spaces removed; for example, a kind of "Class
            // Element" is written as "ClassElement". Selected is always written, even though
            // reading treats it as optional.
            writer.WriteStartElement(this.Kind.Replace(" ", string.Empty));
            writer.WriteAttributeString("Id", XmlConvert.ToString(this.Id));
            writer.WriteAttributeString("Name", this.Name);
            writer.WriteAttributeString("Expanded", XmlConvert.ToString(this.Expanded));
            writer.WriteAttributeString("Selected", XmlConvert.ToString(this.Selected));
            this.OnWrite(writer);
            writer.WriteEndElement();
        }
    }
}
