/*
 * Works out how a collection's item type is persisted: as a predefined type, an enumeration, a
 * persistent class or a persistent structure.
 */
using System;

namespace FENLEVIA.Karvonite.PersistenceBoundaries {
    internal sealed class CollectionItemInfo {
        internal readonly PersistentType PersistentType;
        internal readonly Int32 PersistableTypeId;
        internal readonly PredefinedType PredefinedType;
        internal readonly Type Type;
        internal readonly CompliantTypeKind TypeKind;

        internal CollectionItemInfo(PersistenceModel model, Type type) {
            Type = type;

            PredefinedType = PredefinedTypes.GetPredefinedType(type);
            // Predefined types are checked first. Any other type that is neither an enum nor a
            // class goes to the structure check. For enums, PersistentType stays null and
            // PersistableTypeId stays at its default of 0.
            if (PredefinedType == null) {
                if (type.IsEnum) {
                    TypeKind = CompliantTypeKind.Enumeration;
                }
                else if (type.IsClass) {
                    PersistentType = model.CheckPersistentClass(type, out PersistableTypeId);
                    TypeKind = CompliantTypeKind.Class;
                }
                else {
                    PersistentType = model.CheckPersistentStructure(type, out PersistableTypeId);
                    TypeKind = CompliantTypeKind.Structure;
                }
            }
            else {
                PersistableTypeId = PredefinedType.Id;
                TypeKind = CompliantTypeKind.PredefinedType;
            }
        }
    }
}
