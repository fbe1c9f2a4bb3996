/*
 * Three display detail levels: name only, name and type, or full signature.
 */
namespace FENLEVIA.Karvonite.Modeling
{
    public enum MemberDisplayFormat
    {
        Name,
        NameAndType,
        FullSignature
    }
}
