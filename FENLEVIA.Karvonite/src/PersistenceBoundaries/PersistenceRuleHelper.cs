/*
 * Runs a fixed order of reflection checks to decide whether a type can be persisted, or whether a
 * field or property can be a data member. IsTypeSupported is the core: CanBePersistentType calls
 * it in the Type context. The field and property checks first screen the member itself, then split
 * arrays, generic dictionaries and generic collections, and check their element, key or value
 * types in the DataMember context. When a member is rejected for an inner type, that type comes
 * back through itemType; otherwise itemType stays null. The system-assembly test decides which
 * non-public types are refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace FENLEVIA.Karvonite.PersistenceBoundaries {
    /// <summary>
    /// Decides whether types, fields and properties may be persisted. Each check returns the first
    /// reason it finds, or None when the member or type is allowed.
    /// </summary>
    internal static class PersistenceRuleHelper {
        private const BindingFlags bindingFlagsForDeclaredDataMember = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// These are open generic definitions, and only their Assembly and FullName are used, to
        /// recognise closed versions of these interfaces among a type's interfaces.
        /// </summary>
        private static readonly Type genericCollectionType = typeof(ICollection<>);
        private static readonly Type genericDictionaryType = typeof(IDictionary<,>);

        /// <summary>
        /// Matches ICollection&lt;T&gt; by assembly and open-generic name rather than by type
        /// identity, so a closed interface such as ICollection&lt;int&gt; is found.
        /// </summary>
        private static Boolean IsCollection(Type type, out Type itemType) {
            Type collectionType = null;
            itemType = null;
            // The loop stops at the first matching interface, so only one item type is ever
            // reported.
            foreach (Type @interface in type.GetInterfaces()) {
                if (@interface.Assembly == genericCollectionType.Assembly && @interface.Namespace + '.' + @interface.Name == genericCollectionType.FullName) {
                    collectionType = @interface;
                    break;
                }
            }

            if (collectionType != null) {
                Type[] genericArguments = collectionType.GetGenericArguments();
                // ICollection<T> has one type argument; for a List<string> this gives string.
                itemType = genericArguments[0];
            }

            return (collectionType != null);
        }

        private static Boolean IsDictionary(Type type, out Type keyType, out Type valueType) {
            Type dictionaryType = null;
            keyType = null;
            valueType = null;
            // This uses the same matching as IsCollection, against IDictionary<,>; for
            // Dictionary<int, string> the key type is int and the value type is string.
            foreach (Type @interface in type.GetInterfaces()) {
                if (@interface.Assembly == genericDictionaryType.Assembly && @interface.Namespace + '.' + @interface.Name == genericDictionaryType.FullName) {
                    dictionaryType = @interface;
                    break;
                }
            }

            if (dictionaryType != null) {
                Type[] genericArguments = dictionaryType.GetGenericArguments();
                keyType = genericArguments[0];
                valueType = genericArguments[1];
            }

            return (dictionaryType != null);
        }

        /// <summary>
        /// Only valid for array types, since GetElementType returns null otherwise.
        /// </summary>
        private static Boolean IsJaggedArray(Type type) {
            return type.GetElementType().IsArray;
        }

        private static Boolean IsMultidimensionalArray(Type type) {
            // int[] has rank 1 and int[,] has rank 2, so only the latter counts as
            // multidimensional.
            return (type.GetArrayRank() > 1);
        }

        internal static PersistentFieldRejectReason CanBePersistentField(FieldInfo fieldInfo, out Type itemType) {
            itemType = null;
            // Constants and static fields are rejected before the field type is looked at.
            if (fieldInfo.IsLiteral) {
                return PersistentFieldRejectReason.Literal;
            }
            if (fieldInfo.IsStatic) {
                return PersistentFieldRejectReason.Static;
            }

            if (fieldInfo.FieldType.IsArray) {
                // Rank is checked before jaggedness, so int[][] (rank 1, element int[]) is jagged
                // and int[,] is multidimensional; only a plain one-dimensional array reaches the
                // element check.
                if (IsMultidimensionalArray(fieldInfo.FieldType)) {
                    return PersistentFieldRejectReason.MultidimensionalArray;
                }
                if (IsJaggedArray(fieldInfo.FieldType)) {
                    return PersistentFieldRejectReason.JaggedArray;
                }

                // Array elements are checked as data members, so int[] passes when int is accepted
                // in that context, while an interface element type such as IComparable[] gives
                // UnsupportedCollectionItemType.
                PersistentTypeRejectReason rejectReason = IsTypeSupported(fieldInfo.FieldType.GetElementType(), PersistenceRuleContext.DataMember);
                if (rejectReason != PersistentTypeRejectReason.None) {
                    itemType = fieldInfo.FieldType.GetElementType();
                    return PersistentFieldRejectReason.UnsupportedCollectionItemType;
                }
                return PersistentFieldRejectReason.None;
            }
            else if (fieldInfo.FieldType.IsGenericType) {
                Type keyType, valueType;
                // The dictionary test runs first because a dictionary also implements ICollection
                // of KeyValuePair, and testing the collection shape first would judge it by that
                // pair type instead of by its key and value.
                if (IsDictionary(fieldInfo.FieldType, out keyType, out valueType)) {
                    // The key is checked before the value, so when both are unsupported only the
                    // key type is reported.
                    PersistentTypeRejectReason rejectKeyTypeReason = IsTypeSupported(keyType, PersistenceRuleContext.DataMember);
                    if (rejectKeyTypeReason != PersistentTypeRejectReason.None) {
                        itemType = keyType;
                        return PersistentFieldRejectReason.UnsupportedDictionaryKeyType;
                    }

                    PersistentTypeRejectReason rejectValueTypeReason = IsTypeSupported(valueType, PersistenceRuleContext.DataMember);
                    if (rejectValueTypeReason != PersistentTypeRejectReason.None) {
                        itemType = valueType;
                        return PersistentFieldRejectReason.UnsupportedDictionaryValueType;
                    }
                    return PersistentFieldRejectReason.None;
                }

                Type collectionItemType;
                if (IsCollection(fieldInfo.FieldType, out collectionItemType)) {
                    PersistentTypeRejectReason rejectCollectionItemReason = IsTypeSupported(collectionItemType, PersistenceRuleContext.DataMember);
                    if (rejectCollectionItemReason != PersistentTypeRejectReason.None) {
                        itemType = collectionItemType;
                        return PersistentFieldRejectReason.UnsupportedCollectionItemType;
                    }
                    return PersistentFieldRejectReason.None;
                }
            }

            // This is reached by non-array, non-generic types and by generic types that are
            // neither dictionaries nor collections; the type itself is checked as a data member.
            if (IsTypeSupported(fieldInfo.FieldType, PersistenceRuleContext.DataMember) != PersistentTypeRejectReason.None) {
                return PersistentFieldRejectReason.UnsupportedType;
            }

            return PersistentFieldRejectReason.None;
        }

        internal static PersistentPropertyRejectReason CanBePersistentProperty(PropertyInfo propertyInfo, out Type itemType) {
            itemType = null;

            // A property must have both a getter and a setter. Accessor visibility is not checked,
            // because the static check looks at non-public accessors too.
            if (!propertyInfo.CanWrite || !propertyInfo.CanRead) {
                return PersistentPropertyRejectReason.ReadOnly;
            }
            if ((propertyInfo.CanRead && propertyInfo.GetGetMethod(true).IsStatic) || (propertyInfo.CanWrite && propertyInfo.GetSetMethod(true).IsStatic)) {
                return PersistentPropertyRejectReason.Static;
            }
            // Explicit interface implementations have dotted names such as "IFoo.Bar".
            if (propertyInfo.Name.Contains(".")) {
                return PersistentPropertyRejectReason.ExplicitInterfaceMember;
            }

            // From here on the property type is classified exactly as in CanBePersistentField,
            // returning the matching property reject reasons.
            if (propertyInfo.PropertyType.IsArray) {
                if (IsMultidimensionalArray(propertyInfo.PropertyType)) {
                    return PersistentPropertyRejectReason.MultidimensionalArray;
                }
                if (IsJaggedArray(propertyInfo.PropertyType)) {
                    return PersistentPropertyRejectReason.JaggedArray;
                }
                PersistentTypeRejectReason rejectReason = IsTypeSupported(propertyInfo.PropertyType.GetElementType(), PersistenceRuleContext.DataMember);
                if (rejectReason != PersistentTypeRejectReason.None) {
                    itemType = propertyInfo.PropertyType.GetElementType();
                    return PersistentPropertyRejectReason.UnsupportedCollectionItemType;
                }
                return PersistentPropertyRejectReason.None;
            }
            else if (propertyInfo.PropertyType.IsGenericType) {
                Type keyType, valueType;
                if (IsDictionary(propertyInfo.PropertyType, out keyType, out valueType)) {
                    PersistentTypeRejectReason rejectKeyTypeReason = IsTypeSupported(keyType, PersistenceRuleContext.DataMember);
                    if (rejectKeyTypeReason != PersistentTypeRejectReason.None) {
                        itemType = keyType;
                        return PersistentPropertyRejectReason.UnsupportedDictionaryKeyType;
                    }

                    PersistentTypeRejectReason rejectValueTypeReason = IsTypeSupported(valueType, PersistenceRuleContext.DataMember);
                    if (rejectValueTypeReason != PersistentTypeRejectReason.None) {
                        itemType = valueType;
                        return PersistentPropertyRejectReason.UnsupportedDictionaryValueType;
                    }
                    return PersistentPropertyRejectReason.None;
                }

                Type collectionItemType;
                if (IsCollection(propertyInfo.PropertyType, out collectionItemType)) {
                    PersistentTypeRejectReason rejectCollectionItemReason = IsTypeSupported(collectionItemType, PersistenceRuleContext.DataMember);
                    if (rejectCollectionItemReason != PersistentTypeRejectReason.None) {
                        itemType = collectionItemType;
                        return PersistentPropertyRejectReason.UnsupportedCollectionItemType;
                    }
                    return PersistentPropertyRejectReason.None;
                }
            }

            if (IsTypeSupported(propertyInfo.PropertyType, PersistenceRuleContext.DataMember) != PersistentTypeRejectReason.None) {
                return PersistentPropertyRejectReason.UnsupportedType;
            }
            return PersistentPropertyRejectReason.None;
        }

        internal static PersistentTypeRejectReason CanBePersistentType(Type type) {
            return IsTypeSupported(type, PersistenceRuleContext.Type);
        }

        internal static Boolean IsDelegate(Type type) {
            // Testing assignability from Delegate covers every delegate type, including Delegate
            // and MulticastDelegate themselves.
            return (typeof(Delegate).IsAssignableFrom(type));
        }

        /// <summary>
        /// Reflection-only assemblies cannot create attribute instances, so their attribute data is
        /// checked as text instead.
        /// </summary>
        internal static Boolean IsSystemAssembly(Assembly assembly) {
            if (assembly.ReflectionOnly) {
                // The name is taken from the full Location path and compared case-insensitively,
                // so a path ending in MSCORLIB.DLL also matches.
                if (String.Compare(Path.GetFileName(assembly.Location), "mscorlib.dll", StringComparison.OrdinalIgnoreCase) == 0) {
                    return true;
                }
                // CustomAttributeData renders each attribute as its constructor call with
                // arguments, so this matches a company attribute whose value starts with the
                // checked text.
                return ContainsCustomAttributeString(assembly, "AssemblyCompanyAttribute(\"Microsoft");
            }

            // For a loaded assembly the real attribute is read; an assembly with no company
            // attribute is not a system assembly, and the company test is a case-sensitive
            // substring match.
            object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            return (attributes.Length > 0) && ((AssemblyCompanyAttribute)attributes[0]).Company.Contains("Microsoft");
        }

        internal static Boolean IsSystemType(Type type) {
            // The decision rests on the declaring assembly alone, so every type in a matching
            // assembly counts as a system type.
            return IsSystemAssembly(type.Assembly);
        }

        /// <summary>
        /// Predefined types and enums are allowed as data members but rejected as persistent types.
        /// </summary>
        internal static PersistentTypeRejectReason IsTypeSupported(Type type, PersistenceRuleContext context) {
            // The checks run in this order and the first match wins; for example, a public nested
            // class with a default constructor is refused as NestedType, and a nested enum in the
            // Type context is refused as Enumeration before nesting is considered.
            if (type.IsInterface) {
                return PersistentTypeRejectReason.Interface;
            }
            // In the DataMember context, a public enum declared directly in a namespace goes on
            // and ends with None, either through the predefined check or because a value type
            // passes the constructor check.
            if (type.IsEnum && (context == PersistenceRuleContext.Type)) {
                return PersistentTypeRejectReason.Enumeration;
            }
            if (IsDelegate(type)) {
                return PersistentTypeRejectReason.Delegate;
            }
            if (!IsValidNamespace(type)) {
                return PersistentTypeRejectReason.InvalidNamespace;
            }
            // Non-public types are refused only when their assembly counts as a system assembly;
            // an internal type in any other assembly passes this step.
            if (!type.IsPublic && IsSystemType(type)) {
                return PersistentTypeRejectReason.NonPublicSystemType;
            }
            if (type.IsNested) {
                return PersistentTypeRejectReason.NestedType;
            }
            // Any predefined type, generic or not, is accepted as a data member here without the
            // later checks.
            if (PredefinedTypes.IsPredefinedType(type)) {
                if (context == PersistenceRuleContext.Type) {
                    return PersistentTypeRejectReason.PredefinedType;
                }
                return PersistentTypeRejectReason.None;
            }
            // Open types such as List<T> stop here, and closed generic types such as List<int>
            // stop at the next check, which is why the member checks unpack dictionaries and
            // collections before calling this method.
            if (type.ContainsGenericParameters) {
                return PersistentTypeRejectReason.ContainsGenericParameters;
            }
            if (type.IsGenericType) {
                return PersistentTypeRejectReason.GenericType;
            }
            // A static class is emitted as abstract and sealed, so this pair identifies static
            // classes.
            if (type.IsAbstract && type.IsSealed) {
                return PersistentTypeRejectReason.Static;
            }
            // Value types always have an implicit parameterless constructor.
            Boolean hasDefaultConstructor = (type.IsValueType || PersistenceModelHelper.GetDefaultConstructor(type) != null);
            if (! hasDefaultConstructor) {
                return PersistentTypeRejectReason.NoDefaultConstructor;
            }

            return PersistentTypeRejectReason.None;
        }

        internal static Boolean IsValidNamespace(Type type) {
            // Compiler-generated types whose namespace starts with "<", and types with no
            // namespace, are rejected.
            return (type.Namespace != null) && (!type.Namespace.StartsWith("<", StringComparison.OrdinalIgnoreCase));
        }

        internal static Boolean ContainsCustomAttributeString(Assembly assembly, String text) {
            IList<CustomAttributeData> attributes = CustomAttributeData.GetCustomAttributes(assembly);
            // Null entries are skipped, and the search stops at the first attribute whose text
            // contains the given string; the match is case-sensitive.
            for (Int32 i = 0; i < attributes.Count; i++) {
                if (attributes[i] != null) {
                    String customAttributeString = attributes[i].ToString();
                    if (customAttributeString.Contains(text)) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
