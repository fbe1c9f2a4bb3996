/*
 * Ties a property element to a property of its parent type's reflected type and checks whether it
 * can be persisted. UpdateReflectionDataCore looks the property up by name on the parent's
 * reflected type. ValidateCore refreshes that lookup, then checks, in order: the property exists
 * (fatal), its type is known to the model, it meets the persistence rules, a structure property is
 * not typed as a modeled class, no modeled base type declares a property with the same name, and
 * collection or dictionary types have a default constructor. It stops at the first failure except
 * the last, and uses the Property error numbers.
 */
using System;
using System.Xml;
using System.ComponentModel;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite.Modeling
{
    /// <summary>
    /// Represents a Property in the Karvonite assembly model.
    /// </summary>
    [DisplayName("Property")]
    public sealed class PropertyElement : ModelElement
    {
        #region "Construction"

        internal PropertyElement(TypeElement parent)
            : base(parent)
        {
        }

        internal PropertyElement(Model model, TypeElement parent, XmlNode node)
            : base(model, parent, node)
        {
        }

        internal PropertyElement(TypeElement parent, int id, string name)
            : base(parent, id, name)
        {
        }

        #endregion //Construction


        #region "Private members"

        /// <summary>
        /// Null until reflection data is updated, and again whenever the parent or its reflected
        /// type is missing.
        /// </summary>
        private IReflectedProperty reflectedProperty;

        protected override void UpdateReflectionDataCore()
        {
            if (this.TypeElement == null || this.TypeElement.ReflectedType == null)
            {
                this.reflectedProperty = null;
                return;
            }
            // The lookup is by this element's Name on the parent's reflected type.
            this.reflectedProperty = this.TypeElement.ReflectedType.
                GetDeclaredProperty(this.Name);
        }

        protected override void ValidateCore()
        {
            // Refreshing first makes the checks below use the current reflected type rather than
            // an older lookup.
            this.UpdateReflectionData();
            // With no parent, or a parent type that was not reflected, nothing is reported here;
            // the owning element carries that problem.
            if (this.Parent == null || this.TypeElement.ReflectedType == null)
            {
                return;
            }
            // The property is not found on the reflected type, so the remaining checks cannot run
            // and the error is fatal.
            if (this.reflectedProperty == null)
            {
                string error = string.Format("The type '{0}' does not declare a " +
                    "property with the name '{1}'.", this.TypeElement.FullName, this.Name);
                this.AddError(ModelElementError.PropertyNotFound,
                    error, ErrorLevel.FatalError);
                return;
            }
            // The model must know the property's type before the persistence rules mean anything.
            if (!this.Model.IsValidPropertyType(this.reflectedProperty))
            {
                string error = string.Format("The type '{0}' of the property '{1}' cannot be " +
                    "found in the persistence model.", this.reflectedProperty.PropertyType.FullDisplayName,
                        this.Name);
                this.AddError(ModelElementError.PropertyTypeNotFound, error);
                return;
            }
            // RejectReason is placed in the message so the user sees which persistence rule
            // failed.
            if (!this.reflectedProperty.CompliesPersistenceRules)
            {
                string error = string.Format("The property '{0}' does not comply with the Karvonite " +
                    "persistence rule [{1}].", this.Name, this.reflectedProperty.RejectReason);
                this.AddError(ModelElementError.PropertyTypeIsNotPersistable, error);
                return;
            }
            // A structure property must not resolve to a type the model holds as a class element.
            if (this.Parent is StructElement)
            {
                //the property in a structure cannot be a class
                ClassElement ce = this.Model.FindTypeElement(
                    this.reflectedProperty.PropertyType) as ClassElement;
                if (ce != null)
                {
                    string error = string.Format("'{0}': The type of a structure property cannot be a class.",
                        this.Name);
                    this.AddError(ModelElementError.PropertyInStructReferencesClass, error);
                    return;
                }
            }
            ClassElement parentClassElement = this.Parent as ClassElement;
            if (parentClassElement != null)
            {
                //the property cannot be redefined in a derived class
                foreach (string baseType in parentClassElement.ReflectedType.BaseTypes)
                {
                    // Each base-type entry is split at commas, e.g. "Ns.Base, Lib" gives "Ns.Base"
                    // and " Lib"; the first two parts go to the model lookup and any later parts
                    // are ignored. Each entry needs at least one comma.
                    string[] typeFullName = baseType.Split(new char[] { ',' });
                    TypeElement baseTypeElement = this.Model.FindTypeElement(typeFullName[0], typeFullName[1]);
                    if (baseTypeElement != null && baseTypeElement.ReflectedType != null)
                    {
                        // Only property elements with the same name count; the search is in the
                        // base type element's children.
                        if (baseTypeElement.Elements.Find<PropertyElement>(this.Name) != null)
                        {
                            string error = string.Format("'{0}': a property with the same name is already declared " +
                                "in the '{1}' class.", this.Name, baseTypeElement.ReflectedType.FullDisplayName);
                            this.AddError(ModelElementError.PropertyDeclaredInBaseType, error);
                            return;
                        }
                    }
                }
            }
            // Only collection and dictionary kinds need a default constructor. This is the last
            // check, so no return follows it.
            if ((this.reflectedProperty.PropertyType.PersistableTypeKind == TypeKind.Collection) ||
                (this.reflectedProperty.PropertyType.PersistableTypeKind == TypeKind.Dictionary))
            {
                if (!this.reflectedProperty.PropertyType.HasDefaultConstructor)
                {
                    string error = string.Format("'{0}': collection or dictionary has no default constructor.",
                        this.Name);
                    this.AddError(ModelElementError.PropertyTypeHasNoDefaultConstructor, error);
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
            // Properties are leaves of the model and take no children.
            return false;
        }

        #endregion  //Overriden members


        #region "Declarative properties"

        /// <summary>
        /// Gets the reflected property associated with this element.
        /// </summary>
        public IReflectedProperty ReflectedProperty
        {
            get { return this.reflectedProperty; }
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
