/*
 * Ties a field element to a field of its parent type's reflected type and checks whether that
 * field can be persisted. UpdateReflectionDataCore looks the field up by name on the parent's
 * reflected type. ValidateCore refreshes that lookup, then checks, in order: the field exists, its
 * type is known to the model, it meets the persistence rules, a structure field is not typed as a
 * modeled class, no modeled base type declares a field with the same name, and collection or
 * dictionary types have a default constructor. Every check returns after reporting except the
 * last.
 */
using System;
using System.Xml;
using System.ComponentModel;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite.Modeling
{
    /// <summary>
    /// Represents a Field in the Karvonite assembly model.
    /// </summary>
    [DisplayName("Field")]
    public sealed class FieldElement : ModelElement
    {
        #region "Construction"

        internal FieldElement(TypeElement parent)
            : base(parent)
        {
        }

        internal FieldElement(Model model, TypeElement parent, XmlNode node)
            : base(model, parent, node)
        {
        }

        internal FieldElement(TypeElement parent, int id, string name)
            : base(parent, id, name)
        {
        }

        #endregion //Construction


        #region "Private members"

        /// <summary>
        /// Null until reflection data is updated, and again whenever the parent or its reflected
        /// type is missing.
        /// </summary>
        private IReflectedField reflectedField;

        protected override void UpdateReflectionDataCore()
        {
            if (this.TypeElement == null || this.TypeElement.ReflectedType == null)
            {
                this.reflectedField = null;
                return;
            }
            // The lookup is by this element's Name on the parent's reflected type.
            this.reflectedField = this.TypeElement.ReflectedType.GetDeclaredField(this.Name);
        }

        protected override void ValidateCore()
        {
            // Refreshing first makes the checks below use the current reflected type rather than
            // an older lookup.
            this.UpdateReflectionData();
            // With no parent, or a parent type that was not reflected, nothing is reported here;
            // the type or assembly element carries that problem.
            if (this.Parent == null || this.TypeElement.ReflectedType == null)
            {
                return;
            }
            string error;
            // The field is not found on the reflected type, so the remaining checks cannot run and
            // the error is fatal.
            if (this.reflectedField == null)
            {
                error = string.Format("The type '{0}' does not declare a field with the name '{1}'.",
                    this.TypeElement.FullName, this.Name);
                this.AddError(ModelElementError.FieldNotFound,
                    error, ErrorLevel.FatalError);
                return;
            }

            if (!this.Model.IsValidFieldType(this.reflectedField))
            {
                error = string.Format("The type '{0}' of the field '{1}' cannot be found in the persistence model.",
                    this.reflectedField.FieldType.FullDisplayName, this.Name);
                this.AddError(ModelElementError.FieldTypeNotFound, error);
                return;
            }
            if (!this.reflectedField.CompliesPersistenceRules)
            {
                error = string.Format("The field '{0}' does not comply with the Karvonite persistence rules [{1}].",
                    this.Name, this.reflectedField.RejectReason);
                this.AddError(ModelElementError.FieldTypeIsNotPersistable, error);
                return;
            }
            // A structure field must not resolve to a type the model holds as a class element.
            if (this.Parent is StructElement)
            {
                //the field in a structure cannot be a class
                ClassElement ce = this.Model.FindTypeElement(
                    this.reflectedField.FieldType) as ClassElement;
                if (ce != null)
                {
                    error = string.Format("'{0}': The type of a structure field cannot be a class.",
                        this.Name);
                    this.AddError(ModelElementError.FieldInStructReferencesClass, error);
                    return;
                }
            }
            ClassElement parentClassElement = this.Parent as ClassElement;
            if (parentClassElement != null)
            {
                //the field cannot be redefined in a derived class
                foreach (string baseType in parentClassElement.ReflectedType.BaseTypes)
                {
                    // Each base-type entry is split at commas and its first two parts are passed
                    // to the model lookup, e.g. "Ns.Base, Lib" gives "Ns.Base" and " Lib"; any
                    // later parts are ignored. Each entry needs at least one comma.
                    string[] typeFullName = baseType.Split(new char[] { ',' });
                    TypeElement baseTypeElement = this.Model.FindTypeElement(typeFullName[0], typeFullName[1]);
                    // Only base types that the model holds and has reflected are compared.
                    if (baseTypeElement != null && baseTypeElement.ReflectedType != null)
                    {
                        if (baseTypeElement.Elements.Find<FieldElement>(this.Name) != null)
                        {
                            error = string.Format("'{0}': a field with the same name is already declared " +
                                "in the '{1}' class.", this.Name, baseTypeElement.ReflectedType.FullDisplayName);
                            this.AddError(ModelElementError.FieldDeclaredInBaseType, error);
                            return;
                        }
                    }
                }
            }
            // Only collection and dictionary kinds need a default constructor. This is the last
            // check, so no return follows it.
            if ((this.reflectedField.FieldType.PersistableTypeKind == TypeKind.Collection) ||
                (this.reflectedField.FieldType.PersistableTypeKind == TypeKind.Dictionary))
            {
                if (!this.reflectedField.FieldType.HasDefaultConstructor)
                {
                    error = string.Format("'{0}': collection or dictionary has no default constructor.",
                        this.Name);
                    this.AddError(ModelElementError.FieldTypeHasNoDefaultConstructor, error);
                }
            }
        }

        #endregion //Private members


        #region "Overriden members"

        /// <summary>
        /// Determines whether the specified type can be parent.
        /// </summary>
        /// <param name="type">The type of the child element.</param>
        /// <returns>
        /// true if the specified element type is assignable to ModelElement.
        /// </returns>
        public override bool CanParent(Type type)
        {
            // Fields are leaves of the model and take no children.
            return false;
        }

        #endregion  //Overriden members


        #region "Declarative properties"

        /// <summary>
        /// Gets the reflected field associated with this element.
        /// </summary>
        public IReflectedField ReflectedField
        {
            get { return this.reflectedField; }
        }

        /// <summary>
        /// Gets the Type element owning this element.
        /// </summary>
        public TypeElement TypeElement
        {
            // Null when the parent is missing or is not a type element.
            get { return this.Parent as TypeElement; }
        }

        #endregion
    }
}
