/*
 * Reasons a type can be rejected as persistent, such as being generic, nested or static, or having
 * no default constructor; None marks no rejection.
 */
namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
  internal enum PersistentTypeRejectReason
  {
    None,
    PredefinedType,
    Enumeration,
    InvalidNamespace,
    GenericType,
    ContainsGenericParameters,
    Interface,
    NestedType,
    Static,
    Delegate,
    NonPublicSystemType,
    NoDefaultConstructor,
    MultidimensionalArray,
    JaggedArray
  }
}
