/*
 * Base for persistent class and structure descriptions built from a persistence model XML element.
 * The constructor resolves the CLR type for the current platform, checks that it can be persisted
 * and matches the declared kind, then builds the declared field and property collections.
 * Subclasses supply the full member list, member lookup by id and instance creation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Linq;

namespace FENLEVIA.Karvonite.PersistenceBoundaries {
    internal abstract class PersistentType : PersistenceModelMember {
        private PersistentFieldCollection declaredFields;
        private PersistentPropertyCollection declaredProperties;
        internal readonly Type SystemType;

        internal abstract ReadOnlyCollection<PersistentDataMember> AllMembers { get; }

        internal PersistentType(PersistenceModel persistenceModel, XElement element, PersistentTypeKind kind)
            : base(persistenceModel, element) {
            // The attribute name carries the platform id, so PlatformId 2 reads Type2. If the
            // attribute is missing, the .Value access throws a NullReferenceException.
            String typeAttribute = "Type" + PersistenceModel.PlatformId.ToString(CultureInfo.InvariantCulture);
            String typeName = element.Attribute(typeAttribute).Value;
            // Type.GetType returns null for a name it cannot resolve, which is handled by the
            // check below.
            SystemType = Type.GetType(typeName);
            if (SystemType == null) {
                PersistenceModel.ThrowInvalidModelException();
            }
            if (PersistenceRuleHelper.CanBePersistentType(SystemType) != PersistentTypeRejectReason.None) {
                PersistenceModel.ThrowInvalidModelException();
            }
            // A Structure must be a value type and a Class must not be one; either mismatch calls
            // ThrowInvalidModelException.
            if (kind == PersistentTypeKind.Structure && (!SystemType.IsValueType)) {
                PersistenceModel.ThrowInvalidModelException();
            }
            if (kind == PersistentTypeKind.Class && SystemType.IsValueType) {
                PersistenceModel.ThrowInvalidModelException();
            }

            // Descendants collects Field and Property elements at any depth below this element,
            // not only its direct children.
            PopulateDeclaredFields(element.Descendants("Field"));
            PopulateDeclaredProperties(element.Descendants("Property"));
        }

        internal abstract Object CreateInstance();

        internal abstract PersistentDataMember GetMember(Int32 id);

        private void PopulateDeclaredFields(IEnumerable<XElement> elements) {
            List<PersistentField> fields = new List<PersistentField>();
            foreach (XElement element in elements) {
                fields.Add(new PersistentField(this, element));
            }
            declaredFields = new PersistentFieldCollection(fields);
        }

        private void PopulateDeclaredProperties(IEnumerable<XElement> elements) {
            List<PersistentProperty> properties = new List<PersistentProperty>();
            foreach (XElement element in elements) {
                properties.Add(new PersistentProperty(this, element));
            }
            declaredProperties = new PersistentPropertyCollection(properties);
        }

        internal PersistentFieldCollection DeclaredFields {
            get { return declaredFields; }
        }

        internal PersistentPropertyCollection DeclaredProperties {
            get { return declaredProperties; }
        }
    }
}
