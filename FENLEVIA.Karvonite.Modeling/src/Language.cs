/*
 * Names two source languages, C# and Visual Basic, as an enum.
 */
namespace FENLEVIA.Karvonite.Modeling
{
    public enum Language
    {
        CSharp,
        VisualBasic
    }
}
